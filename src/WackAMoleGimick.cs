using UnityEngine;

public class WackAMoleGimick : MonoBehaviour {
	
	public GameObject[] moles;
	public int numberOfMoles;
	public int maxMolesAwake;
	public GameObject rewardPickup;
	public Vector3 spawnVelocity;
	public float popupTime;
	Mole[] moleScript;
	bool spawned;
	int hits;
	public Vector3 pickUpPos;
	int molesAwake;
	Mole script;
	bool started;
	public AudioClip[] sndClips;

	// Use this for initialization
	void Start () {
		Tools.DeActivateObjectAndChildren(rewardPickup);
		// Only the first numberOfMoles entries of moles are used; moles must be at least that
		// long.
		moleScript = new Mole[numberOfMoles];
		for(int x=0; x<numberOfMoles;x++)
			moleScript[x] =(Mole)moles[x].GetComponent(typeof(Mole));
		Tools.Invoke("PopUp",1,this.gameObject);
		started = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnEnable() {
		// OnEnable also runs before Start, when moleScript is not yet built; the flag skips that
		// first call.
		if(!started)
			return;
		Debug.Log("OnEnable activated");
		if(hits < 4 && !spawned) {
			Tools.Invoke("PopUp",1,this.gameObject);
			// Every mole goes down, so none is awake any more.
			molesAwake = 0;
			for(int x=0; x<numberOfMoles ; x++) {

				if(moleScript[x] != null) {
					moleScript[x].transform.position = new Vector3(moleScript[x].transform.position.x,moleScript[x].startPosition-4,0);
					moleScript[x].waitingForDeactivation = false;
					moleScript[x].imActive = false;
				}
			}
		}
	}
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position + pickUpPos,"Plus Icon.tif");
	}
	public void PopUp() {
		int ranMole;
		// The +1 lets maxMolesAwake + 1 moles be up at once.
		if(molesAwake < maxMolesAwake + 1 && !spawned) {
			// Retries until it picks a mole that still exists; if all are destroyed this never
			// ends.
			do{ranMole = Random.Range(0,numberOfMoles);
			}while(moleScript[ranMole] == null);
				// A mole still waiting out its last wake time does not wake, so it is not counted.
				if(!moleScript[ranMole].imActive && !moleScript[ranMole].waitingForDeactivation) {
					moleScript[ranMole].ActivateMe();
					molesAwake++;
				}
		}
		// Jitter of -0.5 to 0.5 seconds around popupTime keeps pop-ups irregular.
		float ranFloat = Random.Range(0f,1f) - 0.5f;
		if(hits < 4 && !spawned)
			Tools.Invoke("PopUp",popupTime + ranFloat ,this.gameObject);
	}
	public void MoleHit() {
		// sndClips is indexed by hits before incrementing, so it needs four clips for hits 0 to 3;
		// a mole hit after the reward replays the last clip.
		audio.clip = sndClips[hits < sndClips.Length ? hits : sndClips.Length - 1];
		audio.Play();
		hits++;
		molesAwake--;
		// The fourth hit releases the reward; PopUp stops rescheduling from then on.
		if(hits > 3 && !spawned) {
			spawned = true;
			Tools.ActivateObjectAndChildren(rewardPickup);
			rewardPickup.transform.position = transform.position + pickUpPos;
			rewardPickup.rigidbody.velocity = spawnVelocity;
		}
	}
	public void MoleMissed() {
		if(molesAwake >0)
			molesAwake--;
	}
}
