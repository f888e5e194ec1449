/*
 * Turns this object toward the pen's look point while Max stands idle on the ground, easing in
 * over 40 frames through a spherical blend that restarts whenever the idle state ends.
 */
using UnityEngine;

public class LookAfterDrawing : MonoBehaviour {
	public Transform target;
	Transform origTarget;
	Vector3 posDifference;
	Quaternion rotation;
	int count;
	int COUNT_TO = 40;
	// Use this for initialization
	void Start () {
		target =  GameHandler.instance.penScript.lookPoint.transform;
		if(target != null)
			origTarget = target;
		else 
			origTarget = GameHandler.instance.penScript.lookPoint.transform;
	   }
	
	// Update is called once per frame
	void LateUpdate () {
		if(GameHandler.instance == null) {
			return;
		}
		// Runs only at normal time scale once Max's idle substate has lasted more than 10; any
		// other frame resets count.
		if(Time.timeScale == 1 && GameHandler.instance.maxScript.state.subState == MaxStates.SubStates.ON_GROUND_IDLE && GameHandler.instance.maxScript.state.subStateDuration > 10) {
			if(target == null)
				target = GameHandler.instance.penScript.lookPoint.transform;
			   count++;
				posDifference = transform.position - target.position + (GameHandler.instance.penCam.transform.position - GameHandler.instance.cam.transform.position);
			if(posDifference == Vector3.zero) 
				return;
			rotation = Quaternion.LookRotation (posDifference);
			Vector3 rot;
			rot = new Vector3(rotation.eulerAngles.z,rotation.eulerAngles.y + 90,rotation.eulerAngles.x-90);
			if(rot == Vector3.zero)
				return;
			rotation =  Quaternion.Euler(rot);
			// The blend fraction grows by 1/40 per frame, so count 10 gives 0.25; from count 40
			// on, Slerp clamps it to 1.
			transform.rotation = Quaternion.Slerp(transform.rotation,rotation,(float)count/COUNT_TO);
		}else {
		   count = 0;
		}
	}
}
