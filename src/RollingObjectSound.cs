/*
 * Sets the child Audio component's volume from the rigidbody's speed and, on hitting crashTarget,
 * spawns a separate object carrying the crash sound.
 */
using UnityEngine;

public class RollingObjectSound : MonoBehaviour {

	private Audio audioscript;

	public AudioClip crashSound;
	public GameObject crashTarget;
	
	
	private float volVal;

	public float maxSpeed;
	public float minSpeed;
	
	void Start () {		
		audioscript = (Audio)transform.GetComponentInChildren(typeof(Audio));
		audioscript.autoPlay = true;
	}
	
	void Update () {
		
		if (Mathf.Abs(rigidbody.angularVelocity.z)> minSpeed){
			volVal = Mathf.Clamp((Mathf.Abs(rigidbody.angularVelocity.z) - minSpeed)/maxSpeed,0f,1f); 		
		} else {
			volVal = 0.0f;
		}
		
		// Volume rises from 0 at minSpeed by 1 per maxSpeed of extra speed, clamped to 0..1; e.g.
		// minSpeed 1, maxSpeed 10 and speed 6 give (6 - 1) / 10 = 0.5.
		if (Mathf.Abs(rigidbody.velocity.magnitude)> minSpeed){
			volVal = Mathf.Clamp((Mathf.Abs(rigidbody.velocity.magnitude) - minSpeed)/maxSpeed,0f,1f); 
		} else {
			volVal = 0.0f;
		}
		
		audioscript.volume = volVal;
		
	}
	
	void OnCollisionEnter (Collision collision){
		
		if (collision.gameObject == crashTarget && crashSound != null){
			GameObject player = new GameObject("crashSound");
			player.transform.position = collision.transform.position;
			player.AddComponent( "AudioSource");
			player.audio.clip = crashSound;
			// A rolloff factor of 0 keeps the crash at the same volume whatever its distance from
			// the listener.
			player.audio.rolloffFactor = 0;
			
			Audio audScript = (Audio)player.AddComponent(typeof(Audio));
			audScript.soundDist = 600;
			audScript.looping = false;
			player.AddComponent(typeof(EmitEffectSound));
		}
	}
}
