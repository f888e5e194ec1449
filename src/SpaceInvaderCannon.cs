using UnityEngine;

public class SpaceInvaderCannon : MonoBehaviour {

	public GameObject cameraTrigger;
	public float shootForce = 300;
	public AudioClip cannonBoom;
	public AudioClip cannonFuse;
	public GameObject moveSound;
	CameraChangeTrigger cct;
	GameObject shootObject;
	GameObject shootCol;
	Audio audioScript;
	bool shooting;
	public GameObject spawnParticles;
	// Use this for initialization
	void Start () {
		audioScript = (Audio)GetComponent(typeof(Audio));
		if(cameraTrigger == null)
			cameraTrigger = GameObject.Find("Space Camera Trigger");
		cct = (CameraChangeTrigger)cameraTrigger.GetComponent(typeof(CameraChangeTrigger));
	}
	
	// Update is called once per frame
	void Update () {
		if(Mathf.Abs(transform.rigidbody.velocity.x) > 0.1f) {
			moveSound.audio.volume = 1;
		}else {
			moveSound.audio.volume = 0;

		}
	}

	public void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag == "Drawings") {
			shooting = true;
			audio.clip = cannonFuse;
			audioScript.PlaySound();
			audioScript.looping = true;
			shootCol =col.gameObject;
			// The drawing's body: a merged drawing's segments sit on parts under its root.
			shootObject = col.attachedRigidbody.gameObject;
			// Fires after two seconds; shootObject and shootCol keep the last drawing that
			// entered, so a newer one replaces the pending target and is launched once.
			Tools.Invoke("Shoot",2,this.gameObject);
		}
	}
	/// <summary>
	/// The fuse sound stops on exit only while a shot is pending.
	/// </summary>
	public void OnTriggerExit() {
		if(shooting)
			audio.Stop();
	}
	public void Shoot() {
		if(shootObject != null) {
			if(shootObject.rigidbody == null)
				return;
			if(spawnParticles != null)	
				Instantiate(spawnParticles,new Vector3(this.gameObject.transform.position.x,this.gameObject.transform.position.y + 20,0),this.gameObject.transform.rotation);
			audioScript.StopSound();
			shooting = false;
			audioScript.looping = false;
			Tools.MakeSoundObject(this.gameObject,transform.position,cannonBoom,200);
			// Velocity is zeroed before the lift so leftover motion does not add to the launch.
			shootObject.rigidbody.velocity = new Vector3(0,0,0);
			cct.changeCameraTarget = true;
			cct.target = shootCol.transform;
			cct.newCameraTarget = shootCol.transform;
			shootObject.transform.position += new Vector3(0,20,0);
			// Heavier drawings launch slower: mass 100 with shootForce 300 gives |80-300| = 220
			// upward speed.
			float launchSpeed = Mathf.Abs((shootObject.rigidbody.mass * 0.8f)-shootForce);

			shootObject.rigidbody.velocity = Vector3.up * launchSpeed;
			// The Shoot of a later entry within the fuse finds nothing left to launch.
			shootObject = null;
		}
	}
}
