/*
 * Plays the monster's sounds by following the state of the TheMonster component on the same
 * object, and swaps the looped music between a stress track and a normal track. Start creates one
 * AudioSource per kind of sound and looks up the Metronom and the MusicLooperWii by object name,
 * so Update must not run before it. On each unpaused frame, Update stops the running sounds if the
 * state has changed, dispatches to one handler per state, and only then stores prevState. Each
 * handler can therefore detect its first frame because prevState still differs from the current
 * state. The walk loop starts only on measure changes read from the Metronom singleton.
 */
using UnityEngine;

public class MonsterSounds : MonoBehaviour
{
	public AudioClip suckingSoundStart;
	public AudioClip suckingSound;
	public AudioClip walkingSound;
	public AudioClip shootSound;
	public AudioClip shootSoundStop;
	public AudioClip stunnedSound;
	public AudioClip summonSound;
	public AudioClip dieSound;
	public AudioClip startLaughSound;
	public AudioClip idleSound;
	public AudioClip deathExplodeSound;
	public AudioClip deathExplodeBoomSound;
	public AudioClip stressMusicLoop;
	public AudioClip normalMusic;
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so with 4 clips the index is 0 to 3.
	/// </summary>
	public AudioClip[] monsterHitSounds = new AudioClip[4];
	public AudioClip[] monsterSoftHit = new AudioClip[4];

	private TheMonster monster;
	
	/// <summary>
	/// Holds the state from the last unpaused frame.
	/// </summary>
	private TheMonster.States prevState;

	private MusicLooperWii mlw;

	/// <summary>
	/// Set when BURBING is entered and cleared by ResetAll, which plays the shoot-stop clip once
	/// when the monster leaves that state.
	/// </summary>
	private bool wasShooting;

	//Metronomscriptet
	private Metronom metronom;
	
	//Lydene er sat opp på denne måten pga mange av dem er kontinuerlige loops og ikke bare engangslyder.
	private AudioSource walkSoundHolder;
	private AudioSource shootSoundHolder;
	private AudioSource shootSoundStopHolder;
	private AudioSource suckSoundHolder;
	private AudioSource monsterHitSoundHolder;
	private AudioSource spawnattackSoundHolder;
	private AudioSource deathSoundHolder;
	private AudioSource monsterSoftHitHolder;
	private AudioSource idleSoundHolder;
	private AudioSource startLaughSoundHolder;

	/// <summary>
	/// Becomes true once the start laugh is not playing and then stays true. The walk loop cannot
	/// start before that.
	/// </summary>
	private bool playWalkSound = false;

	/// <summary>
	/// Holds the Metronom measure for this frame and for the previous WALKING frame. A difference
	/// between them marks a measure boundary.
	/// </summary>
	private int measure;
	private int prevMeasure;

	/// <summary>
	/// Lets the start laugh play only on the first move from IDLE into WALKING. Nothing in this
	/// class sets it back.
	/// </summary>
	private bool firstPlay = true;

	void Start()
	{
		// The scene must contain objects named soundController and soundLooper, or these lookups
		// dereference null.
		metronom = (Metronom)GameObject.Find ("soundController").GetComponent(typeof(Metronom));
		
		GameObject sl = GameObject.Find ("soundLooper");
		mlw = (MusicLooperWii)sl.GetComponent(typeof(MusicLooperWii));
		
		walkSoundHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		walkSoundHolder.rolloffFactor = 0;
		walkSoundHolder.loop = true;
		walkSoundHolder.clip = walkingSound;
		walkSoundHolder.playOnAwake = false;
		// No clip is set here. OnSucking assigns the start clip or the loop clip before playing.
		suckSoundHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		suckSoundHolder.rolloffFactor = 0;
		suckSoundHolder.playOnAwake = false;
		suckSoundHolder.loop = true;
		shootSoundHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		shootSoundHolder.rolloffFactor = 0;
		shootSoundHolder.playOnAwake = false;
		shootSoundHolder.clip = shootSound;
		shootSoundStopHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		shootSoundStopHolder.rolloffFactor = 0;
		shootSoundStopHolder.playOnAwake = false;
		shootSoundStopHolder.clip = shootSoundStop;
		monsterHitSoundHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		monsterHitSoundHolder.rolloffFactor = 0;
		monsterHitSoundHolder.playOnAwake = false;
		monsterHitSoundHolder.clip = stunnedSound;
		monsterHitSoundHolder.loop = false;
		spawnattackSoundHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		spawnattackSoundHolder.rolloffFactor = 0;
		spawnattackSoundHolder.playOnAwake = false;
		spawnattackSoundHolder.clip = summonSound;
		spawnattackSoundHolder.loop = false;
		deathSoundHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		deathSoundHolder.rolloffFactor = 0;
		deathSoundHolder.playOnAwake = false;
		deathSoundHolder.clip = dieSound;
		deathSoundHolder.loop = false;
		monsterSoftHitHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		monsterSoftHitHolder.rolloffFactor = 0;
		monsterSoftHitHolder.playOnAwake = false;
		monsterSoftHitHolder.clip = monsterSoftHit[0];
		monsterSoftHitHolder.loop = false;
			
		idleSoundHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		idleSoundHolder.rolloffFactor = 0;
		idleSoundHolder.playOnAwake = false;
		idleSoundHolder.clip = idleSound;
		idleSoundHolder.loop = true;

		startLaughSoundHolder = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		startLaughSoundHolder.rolloffFactor = 0;
		startLaughSoundHolder.playOnAwake = false;
		startLaughSoundHolder.clip = startLaughSound;
		startLaughSoundHolder.loop = false;

		monster = (TheMonster)GetComponent(typeof(TheMonster));
	}
	
	//Sjekker om monsteret har endret tilstand.  Deretter spiller av lyden som passer inn under gameplay.
	void Update ()
	{
		// Returns before prevState is updated, so a state change during the pause is handled on
		// the first unpaused frame. Only the suck, walk and shoot sources are paused.
		if(Time.timeScale == 0)
		{	
			PauseSounds();
			return;
		}
		
		// Runs before the switch so that stopping the sources cannot cut off the sound the new
		// state's handler starts.
		if(prevState != monster.state)	
			ResetAll();
		
		switch (monster.state)
		{	
		    case TheMonster.States.BURBING:
				OnShooting();
				break;

		    case TheMonster.States.WALKING:
				OnWalkcycle();
				break;

			case TheMonster.States.VACUM_DRAWING:
				OnSucking();
				break;

			case TheMonster.States.STUNNED:
				OnStunned();
				break;

			case TheMonster.States.SPAWN_ATTACK:
				OnSpawnAttack();
				break;

			case TheMonster.States.DYING:
				OnDeath();
				break;

			case TheMonster.States.DEAD:
				OnExplode();
				break;

			case TheMonster.States.IDLE:
				OnIdle();
				break;
		}
		
		
		prevState = monster.state;	

		StressMusic();
	}

	/// <summary>
	/// Lager en egen type musikk for å gi spilleren spenning når han nærmer seg spillets slutt.
	/// </summary>
	void StressMusic()
	{
		// While the monster is IDLE and not almostDead, tempMusicLoop keeps its previous value.
		if(monster.almostDead)
			mlw.tempMusicLoop = stressMusicLoop;
		else if(monster.state != TheMonster.States.IDLE)
			mlw.tempMusicLoop = normalMusic; 

	}
	
	//Pauser alle lydene.
	void PauseSounds()
	{
		suckSoundHolder.Pause();
		walkSoundHolder.Pause();
		shootSoundHolder.Pause();
	}
	
	//Setter lydene tilbake til normalen.
	void ResetAll()
	{		
		deathSoundHolder.Stop();
		suckSoundHolder.Stop();
		walkSoundHolder.Stop();
		shootSoundHolder.Stop();
		idleSoundHolder.Stop();

		if(wasShooting)
		{
			shootSoundStopHolder.Play ();
			wasShooting = false;
		}
		
	}
	
	//Spiller idleSound
	void OnIdle()
	{
		if(!idleSoundHolder.isPlaying)
			idleSoundHolder.Play();
	}

	//Spiller monsterSoftHitLyden me monsterets crystal blir truffet av pila.
	public void SoftHit()
	{
		// Skips while a soft hit is still sounding, so rapid hits do not restart the clip.
		if(!monsterSoftHitHolder.isPlaying)
		{
			monsterSoftHitHolder.clip = monsterSoftHit[Random.Range(0,monsterSoftHit.Length)];
			monsterSoftHitHolder.Play();
		}		
	}

	//Spiller lyden som indikerer starten til en spawn attack.
	void OnSpawnAttack()
	{
		if(prevState != monster.state && !spawnattackSoundHolder.isPlaying)
			spawnattackSoundHolder.Play ();
	}
	
	//Spiller stunnet lyden når det blir truffet av pila.
	void OnStunned()
	{
		if(prevState != monster.state && !monsterHitSoundHolder.isPlaying)
		{
			monsterHitSoundHolder.clip = monsterHitSounds[Random.Range(0,monsterHitSounds.Length)];
			monsterHitSoundHolder.Play ();
		}
	}

	//Starter deatLyden som så spiller etterfulgt med exploder lyden.
	void OnDeath()
	{
		if(prevState != monster.state)
		{
			// Uses the same arguments Metronom passes when the end-level feedback is shown.
			AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, 0, 1);
			deathSoundHolder.clip = dieSound;
			if(!deathSoundHolder.isPlaying)
			{
				deathSoundHolder.Play ();
				// The delay equals the die clip's length, so the explode clip follows it on the
				// same source.
				Tools.Invoke("StartExplodeSound", dieSound.length, gameObject);
			}
		}	
	}
	
	//Spiller deathExplodeSound lyden.
	public void StartExplodeSound()
	{
		deathSoundHolder.Stop ();
		deathSoundHolder.clip = deathExplodeSound;
		if(!deathSoundHolder.isPlaying)
			deathSoundHolder.Play ();
	}

	//Boom.
	public void OnExplode()
	{
		// Only on the first frame in DEAD, like the other one-time sounds.
		if(prevState == monster.state)
			return;
		
		deathSoundHolder.Stop ();
		
		// The boom plays from a separate new object at the monster's position, so Stop calls on
		// this object's sources cannot cut it off.
		GameObject g = new GameObject ("monsterexplode");
		g.transform.position = transform.position;
		AudioSource a = (AudioSource)g.AddComponent(typeof(AudioSource));
		a.clip = deathExplodeBoomSound;
		a.loop = false;
		a.Play();
		
		// Metronom.Update checks this flag, so clearing it stops the beat ticks, and with them
		// MaxSounds.Tick and the looper's measure ticks.
		metronom.musicPlay = false;
	}
	
	//Spiller walkingSoundLyden.
	void OnWalkcycle()
	{
		measure = Metronom.getInstance().measure;

		if (prevState == TheMonster.States.IDLE && firstPlay)
		{
			if(!startLaughSoundHolder.isPlaying)
				startLaughSoundHolder.Play();
			firstPlay = false;
		}

		//Spiller ikke walkcyclen før startsound har spilt ferdig.
		if(!startLaughSoundHolder.isPlaying)
		{
			playWalkSound = true;
		}

		// Example: if the metronome moves from measure 2 to 3, then measure 3 differs from
		// prevMeasure 2 and the loop starts at a random offset. After that it keeps looping on its
		// own until ResetAll stops it.
		if(playWalkSound && !walkSoundHolder.isPlaying && measure != prevMeasure)
		{
			walkSoundHolder.time = Random.Range (0, walkingSound.length);
			walkSoundHolder.Play();
		}

		prevMeasure = Metronom.getInstance().measure;
	}

	//Spiller shootSoundet og holder styr på om monsteret holder å skyter.
	void OnShooting()
	{
		if(prevState != monster.state)
		{
		    if(!shootSoundHolder.isPlaying)
			    shootSoundHolder.Play();
			
			wasShooting = true;
		}
	}
	
	//Spiller suckSoundingen.
	void OnSucking()
	{
		// The start clip plays once, then the sucking clip loops from the frame it has ended.
		if(prevState != monster.state)
		{
			suckSoundHolder.clip = suckingSoundStart;
			// Looping is off so that isPlaying turns false when the start clip ends, which sends a
			// later frame into the else branch.
			suckSoundHolder.loop = false;
			if(!suckSoundHolder.isPlaying)
				suckSoundHolder.Play();
		}
		else if(!suckSoundHolder.isPlaying)
		{
			suckSoundHolder.clip = suckingSound;
			suckSoundHolder.loop = true;
			suckSoundHolder.Play();
		}
	}
}
