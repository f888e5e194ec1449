/*
 * When the object GameHandler holds as max enters, queues changeToLoop and secondaryLoop on the
 * MusicLooperWii under soundController, which switches loops at its next measure 0, 2, 4 or 6.
 */
using UnityEngine;


public class MusicTriggerWii : MonoBehaviour {	

	public AudioClip changeToLoop;
	public AudioClip secondaryLoop;
	
	void  OnTriggerEnter ( Collider collider ){

		// Does nothing until the metronome exists.
		if ( Metronom.getInstance() == null ) {
			return;
		}
			
		if ( collider.gameObject == GameHandler.instance.max ) {
			MusicLooperWii soundController = (MusicLooperWii) GameObject.Find("soundController").GetComponentInChildren(typeof(MusicLooperWii));
			
			soundController.tempMusicLoop = changeToLoop;
			soundController.secondaryMusicLoop = secondaryLoop;
			soundController.tempLoopArea++;
			
		}
	}
	public void  OnDrawGizmos (){
		Gizmos.DrawIcon(transform.position, "soundchanger.tif" );
	}
}
