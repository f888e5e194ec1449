/*
 * Sets the Audio volume from the parent rigidbody's vertical speed: silent up to 2, then speed
 * times 0.1 capped at 1, e.g. 5 gives 0.5.
 */
using UnityEngine;

public class PulleySound : MonoBehaviour {
	private Audio audioScript;
	private Rigidbody parentRigid;
	void Start() {
		parentRigid = transform.parent.rigidbody;
		
		audioScript = (Audio)GetComponent(typeof(Audio));
		
	}
	void Update() {
		if ( Mathf.Abs(parentRigid.velocity.y) > 2.0f){
			audioScript.volume = Mathf.Clamp(Mathf.Abs(parentRigid.velocity.y)*0.1f , 0.0f, 1.0f);
		} else {
			audioScript.volume = 0.0f;
		}
	}	
}
