/*
 * Counts invader hits reported by SpaceInvaderTrigger and releases a reward pickup after enough of
 * them. Start hides the pickup and caches the camera trigger components and the CameraScroller,
 * finding CameraPlatform by name when cam is unset. Each HitObject call plays a hit sound and
 * advances the count.
 */
using UnityEngine;

public class SpaceInvadersGimmick : MonoBehaviour {
	
	public GameObject rewardPickup;
	public Vector3 spawnVelocity;
	public float popupTime;
	public Vector3 pickUpPos;
	public GameObject cameraTriggerLow;
	CameraTargetAttributes ctaLow;
	public GameObject cameraTriggerHigh;
	CameraTargetAttributes ctaHigh;
	CameraChangeTrigger cctLow;
	CameraChangeTrigger cctHigh;
	GameObject reward;
	public int hits;
	bool spawned;
	public GameObject cam;
	CameraScroller camScript;
	public AudioClip[] goboHitSounds;
	// Use this for initialization
	void Start () {
		Tools.DeActivateObjectAndChildren(rewardPickup);
		ctaLow = (CameraTargetAttributes)cameraTriggerLow.GetComponent(typeof(CameraTargetAttributes));
		ctaHigh = (CameraTargetAttributes)cameraTriggerHigh.GetComponent(typeof(CameraTargetAttributes));
		cctHigh = (CameraChangeTrigger)cameraTriggerHigh.GetComponent(typeof(CameraChangeTrigger));
		cctLow = (CameraChangeTrigger)cameraTriggerLow.GetComponent(typeof(CameraChangeTrigger));
		if(cam == null)
			cam = GameObject.Find("CameraPlatform");
		camScript = (CameraScroller)cam.GetComponent(typeof(CameraScroller));
	}
	public void HitObject() {

		// hits rises by one per call until it reaches 3. The fourth hit therefore plays
		// goboHitSounds[3] and spawns the reward once at pickUpPos from this object with
		// spawnVelocity, so the array needs at least four clips.
		if(hits >= 3 && !spawned) {
			audio.clip = goboHitSounds[hits];
			audio.Play();
			spawned = true;
			Tools.ActivateObjectAndChildren(rewardPickup);
			rewardPickup.transform.position = transform.position + pickUpPos;
			rewardPickup.rigidbody.velocity = spawnVelocity;
		}else {
			audio.clip = goboHitSounds[hits];
			audio.Play();
			hits++;
		}
	}
	void ReturnCamera() {
	}
	public void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag == "Drawings") {
		}
	}
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position + pickUpPos,"Plus Icon.tif");
	}
}
