/*
 * Keeps secret hidden until Max idles on the ground inside this trigger for more than delay. It
 * then spawns particles at Max, plays sound, launches secret upward at 50 and removes this
 * component.
 */
using UnityEngine;

public class PhotoSecret : MonoBehaviour {
	
	public GameObject secret;
	public GameObject secretParticles;

	public int delay = 70;
	public AudioClip sound;

	// Use this for initialization

	void  Start(){
		Tools.DeActivateObjectAndChildren(secret);
	}
	
	void OnTriggerStay(Collider other){

		if(other.gameObject == GameHandler.instance.max )
		if(GameHandler.instance.maxScript.state.subState == MaxStates.SubStates.ON_GROUND_IDLE)
		if(GameHandler.instance.maxScript.state.subStateDuration > delay)
		{
			Instantiate(secretParticles,GameHandler.instance.max.transform.position,Quaternion.AngleAxis(0,Vector3.forward));
			Tools.MakeSoundObject(transform.position,sound,150);
			Tools.ActivateObjectAndChildren(secret);
			secret.rigidbody.velocity = new Vector3(0,50,0);
			Destroy(this);
		}

	}
}
