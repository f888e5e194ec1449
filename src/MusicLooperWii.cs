/*
 * Plays one music loop at a time through two cloned AudioSources and crossfades between them when
 * a new loop is requested. It also keeps a separate looping pause track and one-shot freeze and
 * fade sounds. Start builds the players. Update keeps the active player running, advances the
 * crossfade through FadePlayers, and swaps to the pause track while GameHandler is in freeze mode.
 * Tick, given a measure number, restarts the active loop at measure 0, alternates between
 * musicLoop and secondaryMusicLoop, and on measures 0, 2, 4 or 6 loads tempMusicLoop into the idle
 * player. MusicTriggerWii sets tempMusicLoop and secondaryMusicLoop.
 */
using UnityEngine;

public class MusicLooperWii : MonoBehaviour {
	
	public bool MusicPlay;
	
	GameObject obj;
	public AudioClip tempMusicLoop;
	public AudioClip musicLoop;
	public AudioClip secondaryMusicLoop;
	
	AudioClip oldMusicLoop;
	
	/// <summary>
	/// Start fills slot 0 with musicPlayer and slot 1 with musicPlayer2; activePlayer indexes this
	/// array, and Update treats -1 as no active player.
	/// </summary>
	public GameObject[] musicPlayers = new GameObject[2];
	public GameObject musicPlayer;
	public GameObject musicPlayer2;
	
	/// <summary>
	/// 1-based indices into musicPlayers of the player fading in and the player fading out, with 0
	/// meaning no fade; e.g. fadeInNum 2 fades in musicPlayer2.
	/// </summary>
	int fadeInNum;
	int fadeOutNum;
	
	public AudioClip pauseMusik;
	AudioSource pauseMusikPlayer;
	
	public int musicLoopPlays;
	
	public int loopArea;
	public int tempLoopArea;
	
	public float pauseMusikVol = 0.5f;
	
	int oldMeas = 999;
	private float musicLvl;
	private int rndNum;
	
	private bool isFrozen;
	
	[HideInInspector]
	public int activePlayer = 1;
	
	
	public AudioClip fadeOut, fadeIn;
	public AudioClip freezeSound;
	public float freezeSoundVol;
	private AudioSource freezeSoundHolder;
	private AudioSource fadeSound;
	
	private bool oldFreezeVal;
	
	// Use this for initialization
	void Start () {
		// Recording the starting loop lets Tick tell when musicLoop has changed since the last
		// measure 0.
		oldMusicLoop = musicLoop;
		
		Message.Instance.Listen("startFade", this);

		freezeSoundHolder = (AudioSource)gameObject.AddComponent("AudioSource");
		freezeSoundHolder.clip = freezeSound;
		freezeSoundHolder.volume = freezeSoundVol;
		freezeSoundHolder.playOnAwake = false;
		
		// The field holds a prefab until here and is replaced by its instance; musicPlayer2 is
		// then cloned from that instance, so it inherits the clip, looping and rolloff settings,
		// and is stopped right away.
		musicPlayer = (GameObject) Instantiate(musicPlayer);
		musicPlayer.transform.parent = transform;
		musicPlayer.transform.localPosition = new Vector3(0f,0f,20f);
		musicPlayer.audio.clip = musicLoop;
		
		musicPlayer.audio.loop = true;
		
		musicPlayer.audio.volume = AudioMixer.Instance.MusicLvl;
		musicPlayer.audio.playOnAwake = false;
		musicPlayer.audio.rolloffFactor = 0;
		musicPlayer.audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		
		musicPlayer2 = (GameObject) Instantiate(musicPlayer, musicPlayer.transform.position, musicPlayer.transform.rotation);
		musicPlayer2.name = "musicPlayer2";
		musicPlayer2.transform.parent = musicPlayer.transform.parent;
		musicPlayer2.audio.playOnAwake = false;
		musicPlayer2.audio.Stop();
		
		pauseMusikPlayer = (AudioSource)gameObject.AddComponent("AudioSource");
		pauseMusikPlayer.clip = pauseMusik;
		pauseMusikPlayer.loop = true;
		pauseMusikPlayer.volume = 0;
		pauseMusikPlayer.playOnAwake = false;
		pauseMusikPlayer.rolloffFactor = 0;
		
		// Update plays this once on its own at start-up, guarded by startSoundPlayed; the Handle
		// methods swap its clip between fadeIn and fadeOut before playing.
		fadeSound = (AudioSource)gameObject.AddComponent("AudioSource");
		fadeSound.clip = fadeIn;
		fadeSound.volume = 0.2f;
		fadeSound.loop = false;
		fadeSound.playOnAwake = false;
		
		musicPlayers[0] = musicPlayer;
		musicPlayers[1] = musicPlayer2;
	}
	
	public void NewPausemusic(AudioClip newPausemusic){
		pauseMusikPlayer.clip = newPausemusic;
	}
	
	public void HandleResumeGameFade(){
		fadeSound.clip = fadeIn;
		fadeSound.Play();
	}
	
	public void HandleEndGame(){
		fadeSound.clip = fadeOut;
		fadeSound.Play();
	}
	
	public void HandleBeginGame(){	
	}
	
	bool startSoundPlayed;
	
	// Update is called once per frame
	void Update () {
		// Nothing runs until both singletons exist.
		if (Metronom.getInstance()  == null || AudioMixer.Instance == null) {
			return;
		}
		if (Metronom.getInstance().musicPlay) {
			musicLvl = AudioMixer.Instance.getVolume();
		}
		
		// While time is stopped both players are silenced; the reapply step at the end of Update
		// skips a zero timeScale, so they stay silent.
		if (Time.timeScale == 0){
			musicPlayer.audio.volume = 0;
			musicPlayer2.audio.volume = 0;
		}
		
		if (!fadeSound.isPlaying && !startSoundPlayed){
			fadeSound.Play();
			startSoundPlayed = true;
		}
		
		// When the metronome stops the music, the active player and the pause track are muted but
		// not stopped.
		if ( !Metronom.getInstance().musicPlay && activePlayer != -1 ){
			musicPlayers[activePlayer].audio.volume = 0;
			pauseMusikPlayer.volume = 0;
		}
		
		if (Metronom.getInstance().musicPlay) {
			if (activePlayer != -1) {

				// Restarts the active player at the current music level if it has stopped; the
				// pause track is kept running silently so its volume can be raised without a
				// restart.
				if (!musicPlayers[activePlayer].audio.isPlaying){
					musicPlayers[activePlayer].audio.Play();
					musicPlayers[activePlayer].audio.volume = musicLvl;
				}
				
				
				if ( !pauseMusikPlayer.isPlaying){
					pauseMusikPlayer.Play();
				}
			}
			
			FadePlayers();
			
			//Handle Pause 
			
			if ( GameHandler.instance != null && GameHandler.instance.freezeMode && !isFrozen && activePlayer != -1){
				freezeSoundHolder.Play();
				
				if (AudioMixer.Instance.noMusic) {
					pauseMusikPlayer.volume = 0;
				} else {
					pauseMusikPlayer.volume = pauseMusikVol;
				}
				
				musicPlayers[activePlayer].audio.volume = 0;
				
				isFrozen = true;
			}
			else if ( GameHandler.instance != null && !GameHandler.instance.freezeMode && isFrozen ){
				freezeSoundHolder.Play();
				
				pauseMusikPlayer.volume = 0;
				musicPlayers[activePlayer].audio.volume = musicLvl;
				
				isFrozen = false;
			}
			
			// Reapplied every unfrozen frame while time runs, once FadePlayers' ramp has ended.
			if ( !isFrozen && Time.timeScale != 0 && fadeInNum == 0){
				musicPlayers[activePlayer].audio.volume = musicLvl;
			}
		}
	}

	// Tick is called once pr measure
	public void Tick(int measure){
		// At measure 0 the active loop and the pause track restart together from the beginning.
		if (measure == 0){
			musicPlayers[activePlayer].audio.Play();
			pauseMusikPlayer.Play();
			// Alternates musicLoop and secondaryMusicLoop each loop. Random.Range(1,2) with int
			// arguments excludes the upper bound and returns 1, so the swap happens on the first
			// count. Trace: musicLoop A and secondary B give tempMusicLoop B and secondary A. The
			// switch below then makes B current, and at the next measure 0 the same steps queue A
			// again.
			if ( musicLoop != oldMusicLoop ){
				oldMusicLoop = musicLoop;
				musicLoopPlays = 0;
			}
			if ( musicLoop == oldMusicLoop ){
				musicLoopPlays ++; 
				if (musicLoopPlays >= Random.Range(1,2)) {
					tempMusicLoop = secondaryMusicLoop;
					secondaryMusicLoop = musicLoop;
					
					musicLoopPlays = 0;
				}
			}
		}
		
		oldMeas = measure;
		switch (measure) {
			case 0: 
			case 2: 
			case 4: 
			case 6: 
				// The new loop goes to the idle player, which starts at the active player's
				// playback time so the two stay in step. The old player is then marked to fade out
				// and the new one to fade in, and activePlayer flips.
				if (tempMusicLoop != null && tempMusicLoop != musicLoop) {
					musicLoop = tempMusicLoop;

					if (activePlayer == 0) {
						fadeOutNum = 1;
						
						musicPlayer2.audio.clip = musicLoop;
						musicPlayer2.audio.Play();
						musicPlayer2.audio.time = musicPlayer.audio.time;

						fadeInNum = 2;
						activePlayer = 1;
					} else {
						
						fadeOutNum = 2;

						musicPlayer.audio.clip = musicLoop;
						musicPlayer.audio.Play();
						musicPlayer.audio.time = musicPlayer2.audio.time;

						fadeInNum = 1;
						activePlayer = 0;
					}
					
				}
			break;
		}
		
	}
	
	/// <summary>
	/// Called each Update while the music plays. Each call raises the incoming player's volume by
	/// 0.05 until it reaches musicLvl. It lowers the outgoing one by 0.05 until it reaches 0, then
	/// stops that player. Example: from 0 with musicLvl 0.8 the fade-in takes about 16 calls. Once
	/// fadeInNum is back to 0, Update starts reapplying musicLvl every frame.
	/// </summary>
	private void FadePlayers(){
		if (fadeInNum > 0){
			if (musicPlayers[fadeInNum-1].audio.volume < musicLvl){
				musicPlayers[fadeInNum-1].audio.volume += 0.05f;
			}else{
				fadeInNum = 0;
			}
		}
		if (fadeOutNum > 0){
			if (musicPlayers[fadeOutNum-1].audio.volume > 0){
				musicPlayers[fadeOutNum-1].audio.volume -= 0.05f;
			}else{
				musicPlayers[fadeOutNum-1].audio.Stop();
				fadeOutNum = 0;
			}
		}
	}
	
}
