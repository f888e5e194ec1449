/*
 * Maps the rigidbody's z angular speed to volume (speed / maxSpeed) and pitch (0.5 to 1.5, topping
 * out at half maxSpeed) each physics step; e.g. maxSpeed 10 and speed 2.5 give volume 0.25 and
 * pitch 1.0.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]

public class RotatingObjectSound: MonoBehaviour {

	public float maxSpeed;
	
	public bool debug;
	
	private float oldMaxRot;
	
	// Update is called once per frame
	void FixedUpdate () {
	
		// In debug mode oldMaxRot records the highest positive z angular velocity seen.
		if (debug){
			if (transform.rigidbody.angularVelocity.z > oldMaxRot){
				oldMaxRot = transform.rigidbody.angularVelocity.z;
			}
		}
	
		audio.volume = Mathf.Clamp01(Mathf.Abs(transform.rigidbody.angularVelocity.z/maxSpeed));
		
		audio.pitch = Mathf.Clamp01(Mathf.Abs(transform.rigidbody.angularVelocity.z/(maxSpeed/2))) + 0.5f;
		
		
	}
}
