/*
 * Drives pen sounds from the Pen component's state each frame. This object's own AudioSource loops
 * while the pen is drawing and moving, a child loop fades in while the pen sucks, and a child
 * one-shot plays on delete-replenish. All three stop while GameHandler reports the game is not
 * running.
 */
using UnityEngine;

public class PenDrawingSound : MonoBehaviour {

	private Pen pen;
	public float DrawingTreshold = 0.15f;
	public AudioClip deleteSound;
	public AudioClip wiimoteDrawingSound;

	private GameObject GOdeleteSound;
	private GameObject suckSound;
	
	private Vector3 lastPenposition;
	private float penMovement;
	
	private int zeroCnt;

	public int zoroCntTresh;
	public AudioClip suck;
	private Audio audioScript;
	private float suckVol = 0.1f;
	
	private Audio audioScript1;
	
	void Start () {
		GOdeleteSound =  new GameObject("deleteSound");
		GOdeleteSound.transform.position = this.gameObject.transform.position;
		GOdeleteSound.transform.parent = transform;
		
		GOdeleteSound.AddComponent("AudioSource");
		GOdeleteSound.audio.clip  = deleteSound;
		GOdeleteSound.audio.volume = 0.2f;
		GOdeleteSound.audio.playOnAwake = false;

		suckSound =  new GameObject("suckSound");
		suckSound.transform.position = this.gameObject.transform.position;
		suckSound.transform.parent = transform;
		
		suckSound.AddComponent("AudioSource");
		suckSound.audio.clip  = suck;
		suckSound.audio.loop  = true;
		suckSound.audio.playOnAwake = false;
		suckSound.audio.volume = suckVol;
		
		pen = (Pen)GetComponent(typeof(Pen));
		
		audio.loop = true;
		audio.playOnAwake = false;
		
	}
	
	void Update () {
		if (GameHandler.instance != null) {
			if (!GameHandler.instance.inGame) {
				GOdeleteSound.audio.Stop();
				audio.Stop();
				suckSound.audio.Stop();
				// Returning here also skips updating lastPenposition, so the first frame back
				// measures movement from the last in-game position.
				return;
			}
		}
		
		// zeroCnt counts consecutive frames in which the pen moved less than DrawingTreshold, and
		// a move of exactly the threshold leaves it unchanged. With zoroCntTresh 5, the drawing
		// sound stops on the fifth still frame.
		penMovement = (pen.penPosition - lastPenposition).magnitude;
		lastPenposition = pen.penPosition;
		if (penMovement < DrawingTreshold){
			zeroCnt ++;
		}
		if (penMovement > DrawingTreshold){
			zeroCnt = 0;
		} 
		
		if (pen.drawState == Pen.DrawStates.Drawing && zeroCnt < zoroCntTresh) {
			if (!audio.isPlaying){
				audio.Play();
			}
		}
		
		else {
				audio.Stop();
		}
		
		if (pen.drawState == Pen.DrawStates.Idle) {
			audio.Stop();
		}	
		
		if (pen.state == Pen.PenStates.Suck){
			if (!suckSound.audio.isPlaying){
				suckSound.audio.Play();
			}
			// Fades in at 0.01 per frame up to suckVol, e.g. about 10 frames from 0 to 0.1;
			// leaving the Suck state zeroes the volume so the next suck fades in again.
			if (suckSound.audio.volume < suckVol) {
				suckSound.audio.volume += 0.01f;
			}
		} else {
			suckSound.audio.Stop();
			suckSound.audio.volume = 0;
		}
		
		if (pen.state == Pen.PenStates.DeleteReplenish && !GOdeleteSound.audio.isPlaying){
			GOdeleteSound.audio.Play();
		}
		
		
	}

	
}
