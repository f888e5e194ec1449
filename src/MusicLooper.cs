/*
 * Plays layered music loops (bass, drums, melody and two mid layers), with one clip per layer for
 * each loop area, kept in step with the shared Metronom. Start creates one child AudioSource per
 * clip plus a silent looping pause track. Update then reads the metronome each frame and swaps the
 * pause track in during freeze mode. On each new measure it applies a pending area change,
 * restarts the loops at measure 0 and corrects drift with SyncUp. MusicTrigger writes tempLoopArea
 * and the layer flags, which only take effect at the next ResetLoops.
 */
using UnityEngine;

public class MusicLooper : MonoBehaviour {	      
	public AudioClip[] bas = new AudioClip[10];
	public AudioClip[] melodi = new AudioClip[10];
	public AudioClip[] mid1 = new AudioClip[10];
	public AudioClip[] mid2 = new AudioClip[10];
	public AudioClip[] tromme = new AudioClip[10];

	private GameObject[] goBas;
	private GameObject[] goTromme;
	private GameObject[] goMid1;
	private GameObject[] goMid2;
	private GameObject[] goMelodi;
	
	public AudioClip pauseMusik;
	private GameObject pauseMusikPlayer;
	public float pauseMusikVol = 0.5f;
	
	/// <summary>
	/// Starts outside any measure index, so the first measure Update sees counts as a new one.
	/// </summary>
	private int oldMeas = 999;
	public bool basPlay;
	public bool melodiPlay;
	public bool mid1Play;
	public bool mid2Play;
	public bool trommePlay;
	
	/// <summary>
	/// loopArea is the index, in every layer array, of the clips being heard; tempLoopArea is the
	/// requested index, copied into loopArea only on measures 0, 2, 4 or 6.
	/// </summary>
	public int loopArea = 0;
	public int tempLoopArea = 0;
	
	public bool MusicPlay;
	
	private MaxStates maxState;

	void  Start() {
		 // Caches the state object of the Max component on the object named "Max"; Update reads
		 // its subState to mute the mid2 layer.
		 maxState = ((Max)GameObject.Find("Max").GetComponent(typeof(Max))).state;
		 goBas = new GameObject[bas.Length];
		 goTromme = new GameObject[tromme.Length];
		 goMelodi = new GameObject[melodi.Length];
		 goMid1 = new GameObject[mid1.Length];
		 goMid2 = new GameObject[mid2.Length];
		
		 // The pause track starts playing at volume 0 and loops, so raising its volume in freeze
		 // mode brings it in at its current position; SyncUp keeps it aligned with the loops too.
		 pauseMusikPlayer = new GameObject("pauseMusikPlayer");
		 pauseMusikPlayer.AddComponent("AudioSource");
		 pauseMusikPlayer.transform.parent = transform;
		 pauseMusikPlayer.audio.clip = pauseMusik;
		 pauseMusikPlayer.audio.volume = 0.0f;
		 pauseMusikPlayer.audio.loop = true;
		 pauseMusikPlayer.audio.Play();
		
		// Each clip gets its own child object named with a 1-based index, e.g. bas1 for bas[0];
		// playOnAwake is off so only ResetLoops starts them.
		for (int i = 0; i < bas.Length; i++) {
			goBas[i] = new GameObject("bas" + (i + 1).ToString());
			goBas[i].transform.parent = transform;
			goBas[i].AddComponent("AudioSource");
			goBas[i].audio.clip = bas[i];
			goBas[i].audio.playOnAwake = false;
		}
		
		for (int i = 0; i < tromme.Length; i++) {
			goTromme[i] = new GameObject("tromme" + (i + 1).ToString());
			goTromme[i].transform.parent = transform;
			goTromme[i].AddComponent("AudioSource");
			goTromme[i].audio.clip = tromme[i];
			goTromme[i].audio.playOnAwake = false;
		}
		
		for (int i = 0; i < melodi.Length; i++) {
			goMelodi[i] = new GameObject("melodi" + (i + 1).ToString());
			goMelodi[i].transform.parent = transform;
			goMelodi[i].AddComponent("AudioSource");
			goMelodi[i].audio.clip = melodi[i];
			goMelodi[i].audio.playOnAwake = false;
		}

		for (int i = 0; i < mid1.Length; i++) {
			goMid1[i] = new GameObject("mid1" + (i + 1).ToString());
			goMid1[i].transform.parent = transform;
			goMid1[i].AddComponent("AudioSource");
			goMid1[i].audio.clip = mid1[i];
			goMid1[i].audio.playOnAwake = false;
		}

		for (int i = 0; i < mid2.Length; i++) {
			goMid2[i] = new GameObject("mid2" + (i + 1).ToString());
			goMid2[i].transform.parent = transform;
			goMid2[i].AddComponent("AudioSource");
			goMid2[i].audio.clip = mid2[i];
			goMid2[i].audio.playOnAwake = false;

		}
		// MusicTrigger never sets mid2Play, so this keeps ResetLoops starting and stopping the
		// mid2 layer along with the area.
		mid2Play = true;

	}
	
	private int rndNum;
	private int curMeas;
	/// <summary>
	/// Zero means not yet read; Update keeps copying these from Metronom each frame while they are
	/// still 0.
	/// </summary>
	private float secondsPerMeasure = 0;
	private int loopLength = 0;
	private float musicLvl;
	/// <summary>
	/// Starts the clip at loopArea and stops the clips at every other index, but only for layers
	/// whose Play flag is true; a layer with its flag off is left as it was, so a clip already
	/// playing keeps going. Every layer array is indexed with the bas loop counter, so each must be
	/// at least as long as bas. Finally the metronome's measure is set back to 0 so the loop
	/// restarts from its first measure.
	/// </summary>
	private void ResetLoops() {
		for (int i = 0; i < bas.Length; i++) {
			if (i == loopArea) {
				if (basPlay) {
					goBas[i].audio.Play();
				}
				if (trommePlay) {
					goTromme[i].audio.Play();
				}
				if (melodiPlay) {
					goMelodi[i].audio.Play();
				}
				if (mid1Play) {
					goMid1[i].audio.Play();
				}
				if (mid2Play) {
					goMid2[i].audio.Play();
				}
			} else {
				if (basPlay) {
					goBas[i].audio.Stop();
				}
				if (trommePlay) {
					goTromme[i].audio.Stop();
				}
				if (melodiPlay) {
					goMelodi[i].audio.Stop();
				}
				if (mid1Play) {
					goMid1[i].audio.Stop();
				}
				if (mid2Play) {
					goMid2[i].audio.Stop();
				}
			}
		}
		Metronom.getInstance().measure = 0;
	}
	
	/// <summary>
	/// Moves each clip, and the pause track, to the time where the current measure begins whenever
	/// it is more than 0.02 s off. Example: with secondsPerMeasure 2 and curMeas 3 the target is 6
	/// s; a clip at 6.05 s is 0.05 s off and jumps to 6 s, while one at 6.01 s is left alone.
	/// </summary>
	private void SyncUp() {
		for (int i = 0; i < bas.Length; i++) {
			if (Mathf.Abs(goBas[i].audio.time - (secondsPerMeasure * (float)curMeas)) > 0.02f) {
				goBas[i].audio.time = secondsPerMeasure * (float)curMeas;
			}
			if (Mathf.Abs(goTromme[i].audio.time - (secondsPerMeasure * (float)curMeas)) > 0.02f) {
				goTromme[i].audio.time = secondsPerMeasure * (float)curMeas;
			}
			if (Mathf.Abs(goMelodi[i].audio.time - (secondsPerMeasure * (float)curMeas)) > 0.02f) {
				goMelodi[i].audio.time = secondsPerMeasure * (float)curMeas;
			}
			if (Mathf.Abs(goMid1[i].audio.time - (secondsPerMeasure * (float)curMeas)) > 0.02f) {
				goMid1[i].audio.time = secondsPerMeasure * (float)curMeas;
			}
			if (Mathf.Abs(goMid2[i].audio.time - (secondsPerMeasure * (float)curMeas)) > 0.02f) {
				goMid2[i].audio.time = secondsPerMeasure * (float)curMeas;
			}
			if (Mathf.Abs(pauseMusikPlayer.audio.time - (secondsPerMeasure * (float)curMeas)) > 0.02f) {
				pauseMusikPlayer.audio.time = secondsPerMeasure * (float)curMeas;
			}
		}
	}
	
	/// <summary>
	/// Covers the bass, mid1, drum and melody layers at every index; mid2 volume is set separately
	/// in Update from Max's idle state.
	/// </summary>
	private void AdjustClipVolume(float newVol) {
		for (int i = 0; i < bas.Length; i++) {
			goBas[i].audio.volume = newVol;
			goMid1[i].audio.volume = newVol;
			goTromme[i].audio.volume = newVol;
			goMelodi[i].audio.volume = newVol;
		}
	}
	
	private int oldBeatSub8Counter=0;
	
	void Update() {
		// On each change of the metronome's beatSub8Counter, mutes the current area's mid2 clip
		// while Max is idle on the ground and sets it to full volume otherwise.
		if (Metronom.getInstance().beatSub8Counter != oldBeatSub8Counter) {
			if (maxState.subState == MaxStates.SubStates.ON_GROUND_IDLE) {
				goMid2[loopArea].audio.volume = 0;
			}
			else {
				goMid2[loopArea].audio.volume = 1;
			}
		}
		oldBeatSub8Counter = Metronom.getInstance().beatSub8Counter;
		
		
		// Pressing M sets the mixer's music level to 0, which the next frames apply to the loops
		// through AdjustClipVolume.
		if (Input.GetKeyUp(KeyCode.M)) {
			AudioMixer.Instance.MusicLvl = 0.0f;
		}
	
		if (secondsPerMeasure == 0) {
			secondsPerMeasure = Metronom.getInstance().secondsPerMeasure;
		}
		if (loopLength == 0) {
			loopLength = Metronom.getInstance().loopLength;
		}
		
		if (Metronom.getInstance().musicPlay) {
				musicLvl = AudioMixer.Instance.MusicLvl;
				
				// Get current measure
				curMeas = Metronom.getInstance().measure;
					
				// In freeze mode the pause track replaces the loops; otherwise loop volume follows
				// the mixer's music level each frame.
				if (GameHandler.instance.freezeMode){
					pauseMusikPlayer.audio.volume = pauseMusikVol;
					AdjustClipVolume(0);
				} else {
					pauseMusikPlayer.audio.volume = 0;
					AdjustClipVolume(musicLvl);
				}
													
												
				// All of this runs once per measure change. A pending area is applied only on an
				// even measure below 8. Measure 0 restarts the loops even with no change, and
				// SyncUp then realigns whatever is playing.
				if (curMeas != oldMeas) {
					if (tempLoopArea != loopArea) {
						if ( curMeas == 0 || curMeas == 2 || curMeas == 4 || curMeas == 6){
							loopArea = tempLoopArea;
							ResetLoops();	
						}
					}
					
					// start loop
					if ( curMeas == 0  ) {
						ResetLoops();
					}
					
					// Sync loops 
					SyncUp();	
					
					oldMeas = curMeas;
				}
		}
	}


}
