/*
 * When an object named TriggerObject enters faster than forceToTrigger, plays the sound at its
 * position through Tools.MakeSoundObject, and can shake the camera and spawn impactObject there.
 */
using UnityEngine;

public class SoundAndEffectTrigger : MonoBehaviour {
	
	public int forceToTrigger;
	public string TriggerObject;
	
	public AudioClip sound;
	public bool shakeCamera;
	public GameObject impactObject;
	
	void OnTriggerEnter(Collider coll){
		if (TriggerObject != null){
			if (coll.gameObject.name == TriggerObject){
				// The speed is read straight from the entering collider's rigidbody, so that
				// object needs one.
				if (coll.rigidbody.velocity.magnitude > forceToTrigger){
					
					Tools.MakeSoundObject(gameObject, coll.transform.position, sound, 200);
					
					if (shakeCamera){
						GameHandler.instance.camScroller.ShakeCamera(0.5f, 1f);
					}
					
					if (impactObject != null){
						Instantiate(impactObject, coll.transform.position, Quaternion.identity);
					}
				}
			}
		}
	}
	
	public void  OnDrawGizmos (){
		Gizmos.DrawIcon(transform.position, "soundchanger.tif" );
	}
	
}
