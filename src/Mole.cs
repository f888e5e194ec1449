/*
 * Moves one mole up and down along Y and reports hits and misses to the WackAMoleGimick on
 * myParent. ActivateMe raises the mole and schedules TimedDeactivation after wakeTime.
 * DeactivateMe sends it back down. A hard enough drawing hit destroys the mole.
 */
using UnityEngine;

public class Mole : MonoBehaviour {

	public float force;
	public float wakeTime;
	public GameObject myParent;
	public bool imActive;
	WackAMoleGimick script;
	bool imHit;
	Vector3 movingVector;
	public float startPosition;
	int moleSpeed;
	public bool waitingForDeactivation;
	public GameObject deathParticles;

	void Awake () {
		startPosition = transform.position.y;
		script = (WackAMoleGimick)myParent.GetComponent(typeof(WackAMoleGimick));
		DeactivateMe();
	}

	// Update is called once per frame
	void Update () {
		// The mole moves at 30 units a second until it is more than 4 from startPosition. A rise
		// from startPosition - 4 passes the start and stops just above startPosition + 4, about 8
		// units in 0.27 s.
		if(moleSpeed != 0) {
			movingVector.y = Time.deltaTime * moleSpeed;
			transform.position += movingVector;
			if(Mathf.Abs(transform.position.y - startPosition) > 4)
				moleSpeed = 0;
		}
	}

	void OnTriggerEnter(Collider col) {
		if(LayerMask.LayerToName(col.gameObject.layer) == "DrawingColliders") {
			// This is the drawing's momentum. At or below force, the mole only drops, which counts
			// as a miss if it was up.
			float impact = col.attachedRigidbody.mass * col.attachedRigidbody.velocity.magnitude;
			if(impact > force && !imHit) {
				script.MoleHit();
				imHit = true;
				Instantiate(deathParticles,transform.position,Quaternion.AngleAxis(180,Vector3.up));
				Destroy(gameObject);
			}else {
				DeactivateMe();
			}
		}
	}

	public void ActivateMe() {
		// This flag keeps at most one timed deactivation pending per mole.
		if(waitingForDeactivation)
			return;
		Tools.Invoke("TimedDeactivation",wakeTime,this.gameObject);
		waitingForDeactivation = true;
		moleSpeed = 30;
		imActive = true;
		imHit = false;
		if(transform.position.y < startPosition - 4)
			transform.position = new Vector3(transform.position.x,startPosition - 4,0);
	}

	public void DeactivateMe() {
		// Only a mole that is up and not hit counts as a miss, once per wake-up; not the one in Awake.
		if(imActive && !imHit)
			script.MoleMissed();
		if(imActive)
			moleSpeed = -30;
		imActive = false;
		if(transform.position.y > startPosition + 4)
			transform.position = new Vector3(transform.position.x,startPosition + 4,0);
	}

	void TimedDeactivation() {
		waitingForDeactivation = false;
		DeactivateMe();
	}
}
