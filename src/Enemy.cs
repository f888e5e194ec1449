/*
 * Drives a physics-based walking enemy as a state machine run from FixedUpdate, moving it by
 * setting the target velocity and drive mode of its ConfigurableJoint's x drive. Each step first
 * raycasts down to switch between WALKING and IN_JUMP, then runs the current state: walking with
 * obstacle, ledge, range and chase checks, turning, lifting a drawing, or the timed hat cycle.
 * DirBlocked stores every hit in the shared rh field, so the code after each call reads whatever
 * the latest raycast wrote, and the order of the calls matters. The TURNING state ends only when
 * the child EvilGoboAnimation's curFrame reaches the last run frame. OnCollisionEnter decides
 * deaths: when Max is hit, and when a heavy object lands on top.
 */
using UnityEngine;


[ExecuteInEditMode]
public class Enemy : MonoBehaviour
{
	
	/// <summary>
	/// Every layer except Triggers and Enemies, built in Start by clearing those two bits from an
	/// all-ones mask; every DirBlocked raycast uses it.
	/// </summary>
	LayerMask layerObstacles;
	
	public enum States
	{
		TURNING,
		LIFTING_DRAWING,
		WALKING,
		PUT_ON_HAT,
		TAKE_OFF_HAT,
		PROTECTED,
		IN_JUMP,
		DEAD
	}
	
	public enum Type
	{
		SUBURBIA,
		PIRAT,
		ROBOT
	}

	public bool isKillingMax = false;
	public bool onGround = false;
	public bool upBlocked = false;
	
	public Vector3 VectorToMax;
	
	public float lookUpTime = 0;
	public float walkTime = 0;
	
	bool isWaitingLookingUp;
	
	// used to smooth out directional blocked
	public bool chaseMax = false;
	public int checkForMaxDir_COUNTER= 0;
	public int checkForMaxDir_COUNT_TO = 100;
	/// <summary>
	/// The hit of the most recent DirBlocked call; FixedUpdate, LiftDrawing and the groundRb update
	/// all read it.
	/// </summary>
	RaycastHit rh = new RaycastHit();
	
	public int liftCount = 0;
	/// <summary>
	/// Number of FixedUpdate steps LIFTING_DRAWING lasts; liftCount is reset to 0 by LiftDrawing
	/// and incremented before the equality test.
	/// </summary>
	public int liftCOUNT_TO;
	
	public bool waitingToDuck;
		
	public float speed = 20;
	public int dir = -1;
	public int pushForce = 1000000;
	
	public float timeBeforeDuck = 1;
	public float timeDucking = 1;
	
	public float killMagnitude = 60;
	
	public float protectedTime = 2.5f;
	public float putOnHatTime = 1;
	public float takeOffHatTime = 0.5f;
	
	/// <summary>
	/// Half-width of the patrol range around origPos.x; when the enemy is outside it, WALKING calls
	/// StartTurn toward the range.
	/// </summary>
	public float maxHorizontalMovement = 0;
	
	Rigidbody groundRb;
	
	public States state = States.WALKING;
	int stateDuration;
	
	ConfigurableJoint moveJoint;
	JointDrive jointDrive;
	
	Vector3 origPos;
	
	public GameObject deathDustPrefab;
	
	public PhysicMaterial groundMaterial;
	public PhysicMaterial airMaterial;
	public PhysicMaterial hardhatMaterial;
	
	public GameObject spawnInk;
	public bool spawnInkOnDeath = false;
	
	public bool neverPutOnHat= false;
	public float putOnHatCycleTime = 15;
	/// <summary>
	/// The cycle length re-rolled to within half of putOnHatCycleTime either way, e.g. 15 gives 7.5
	/// to 22.5 seconds.
	/// </summary>
	float putOnHatCycleTimeRandomized;
	
	public Type type;
	
	EvilGoboAnimation anim;
	/// <summary>
	/// While walking, the start of the current hat cycle; PutOnHat sets it to the current time, and
	/// all three hat phases are timed from it.
	/// </summary>
	float beginPutOnHatTime;
	
	/// <summary>
	/// OnEnable runs before Start on the first enable, so this guard lets only later re-enables
	/// re-randomise the hat timing.
	/// </summary>
	bool isStarted;
	
	void Start ()
	{
		origPos = transform.position;
		
		anim = (EvilGoboAnimation) GetComponentInChildren( typeof( EvilGoboAnimation ) );
		moveJoint = (ConfigurableJoint) GetComponent( typeof( ConfigurableJoint ) );
		jointDrive = moveJoint.xDrive;
		layerObstacles = ~((1<<LayerMask.NameToLayer("Triggers"))|(1<<LayerMask.NameToLayer("Enemies")));
		
		isWaitingLookingUp = true;
		
		// Offsets the first cycle randomly so that enemies don't all hat up together: with a 15 s
		// cycle, the first hat comes about 7.5 to 37.5 s after Start.
		beginPutOnHatTime = Random.Range(0,putOnHatCycleTime) + Time.time;
		putOnHatCycleTimeRandomized = putOnHatCycleTime + Random.Range(-putOnHatCycleTime/2, putOnHatCycleTime/2 );
		
		isStarted = true;
	}

	void OnEnable()
	{
		if(!isStarted)return;
		beginPutOnHatTime = Random.Range(0,putOnHatCycleTime) + Time.time;
		putOnHatCycleTimeRandomized = putOnHatCycleTime + Random.Range(-putOnHatCycleTime/2, putOnHatCycleTime/2 );
	}
	
	/// <summary>
	/// Resets the state to WALKING, so an enemy that is re-enabled after dying walks again.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines();
		state = States.WALKING;
		isWaitingLookingUp = true;
	}

	void FixedUpdate ()
	{
		// Kept to detect the landing edge, when the enemy goes from airborne to grounded.
		bool oldOnGround = onGround;
		// Two 7-unit rays pointing down, starting 2 units up and 3 units to either side; a hit
		// from either one means the enemy is grounded.
		onGround = DirBlocked(transform.position + new Vector3(-3,2,0), Vector3.down,7) || 
					DirBlocked(transform.position + new Vector3(3,2,0), Vector3.down, 7);

		// Only WALKING goes airborne; the other states keep running while in the air.
		if (!onGround && state == States.WALKING) {
			collider.material = airMaterial;
			
			state = States.IN_JUMP;
			jointDrive.mode = JointDriveMode.None;
			moveJoint.targetVelocity = Vector3.zero;
		} else if (!oldOnGround && onGround && state == States.IN_JUMP) {
			collider.material = groundMaterial;
			state = States.WALKING;
		}

		// rh still holds the ground ray's hit here, so groundRb becomes the body under the enemy;
		// LiftDrawing uses it to refuse lifting the drawing the enemy stands on.
		if (rh.collider != null) {
			groundRb = rh.collider.attachedRigidbody;
		}
		
		switch (state) {
			
		case States.TURNING:
			jointDrive.mode = JointDriveMode.Velocity;
			moveJoint.targetVelocity = Vector3.zero;
			
	
			// The direction flips only once the animation, which keeps playing the run cycle
			// during TURNING, reaches its last run frame.
			if (anim.curFrame == anim.runCycle [1]) {
				dir = -dir;
				state = States.WALKING;
			}
			break;

		case States.LIFTING_DRAWING:
			liftCount++;
			jointDrive.mode = JointDriveMode.Velocity;
			moveJoint.targetVelocity = Vector3.zero;
		
			if (liftCount == liftCOUNT_TO) {
				state = States.WALKING;
			}
			break;
		
		case States.PUT_ON_HAT:
			
			jointDrive.mode = JointDriveMode.Velocity;
			moveJoint.targetVelocity = Vector3.zero;
			
			// All hat phases count from beginPutOnHatTime; with the defaults 1, 2.5 and 0.5, the
			// enemy is protected from 1 to 3.5 s, takes the hat off until 4 s, then walks.
			if (beginPutOnHatTime + putOnHatTime < Time.time) {
				state = States.PROTECTED;
			}
			break;
		
		case States.PROTECTED:
		
			jointDrive.mode = JointDriveMode.Velocity;
			
			collider.material = hardhatMaterial;
			
			Vector3 vel = rigidbody.velocity;
			
			// Recomputed every step: the hardhat material only while nearly still, and the air
			// material once speed exceeds 0.1.
			if(vel.magnitude > .1)
			{
				collider.material = airMaterial;
			}
			
			moveJoint.targetVelocity = Vector3.zero;
			
			if (beginPutOnHatTime + putOnHatTime + protectedTime < Time.time) {
				state = States.TAKE_OFF_HAT;
			}
			break;
	
		case States.TAKE_OFF_HAT:
			collider.material = groundMaterial;
			jointDrive.mode = JointDriveMode.Velocity;
			moveJoint.targetVelocity = Vector3.zero;
	
			if (beginPutOnHatTime + putOnHatTime + protectedTime + takeOffHatTime < Time.time) {
				state = States.WALKING;
			}
			break;
				
		case States.WALKING:
	
			// Re-rolls the next cycle length; because PutOnHat resets beginPutOnHatTime, the next
			// cycle counts from this hat. The return skips the xDrive write at the end until the
			// next step.
			if (!neverPutOnHat && beginPutOnHatTime+putOnHatCycleTimeRandomized < Time.time) {
				putOnHatCycleTimeRandomized = putOnHatCycleTime + Random.Range(-putOnHatCycleTime/2, putOnHatCycleTime/2 );
				PutOnHat ();
				return;
			}

			// A 5.5-unit probe at a random height between 1 below and 7 above the position, so
			// over many steps it samples the whole body height.
			if (DirBlocked(transform.position + new Vector3(0, Random.Range(-1f,7f), 0), Vector3.right * dir,5.5f)) {
				Debug.Log("GOBO DIR BLOCKED");

				// Touching Max only sets the flag; the enemy doesn't stop.
				if (rh.rigidbody != null && rh.rigidbody.gameObject == GameHandler.instance.max) {
					isKillingMax = true;
				} else if (rh.rigidbody != null && rh.rigidbody.gameObject.GetComponent (typeof(Drawing))) {
					Debug.Log("LIFT DRAWING");
		
					if (!LiftDrawing ()) {
						StartTurn (-dir);
					}	
				} else {
					Debug.Log("START LIFT");
					StartTurn (-dir);
				}
			} else if (DirBlocked(transform.position + new Vector3(0, -2, 0), Vector3.right * dir, 2.5f) && 
				rh.rigidbody != null && 
				rh.rigidbody.gameObject.GetComponent (typeof(Drawing))) 
			{
				// The low ray found a drawing; the enemy hops by adding 10 to its upward velocity
				// only if a slightly higher 5-unit ray is clear.
				if(!DirBlocked(transform.position + new Vector3(0,-.5f,0), Vector3.right * dir, 5f))
				{
					Debug.Log("JUMP!");
					rigidbody.velocity = new Vector3 (0, 10, 0) + rigidbody.velocity;
				}
			}
			
			bool stopAtLedge = false;
			// Probes down from 5 units along x·dir; with no ground there, a chasing enemy halts at
			// the ledge and any other enemy turns.
			if (dir != 0 && !DirBlocked(transform.position + new Vector3(dir * 5,0,0), Vector3.down,10)) {
				
				if (chaseMax) {
					jointDrive.mode = JointDriveMode.Velocity;
					moveJoint.targetVelocity = Vector3.zero;
					stopAtLedge = true;
				} else {
					StartTurn(-dir);
				}
			}
			checkForMaxDir_COUNTER++;
			// Every checkForMaxDir_COUNT_TO walking steps while chasing, faces Max by x:
			// StartTurn(-1) if Max has the lower x, otherwise 1.
			if (chaseMax && checkForMaxDir_COUNTER == checkForMaxDir_COUNT_TO) {

				VectorToMax = GameHandler.instance.max.transform.position - transform.position;
				checkForMaxDir_COUNTER = 0;
				if (VectorToMax.x < 0) {
					StartTurn (-1);
				} else {
					StartTurn (1);
				}
			}
		
			// Runs after any earlier StartTurn in the same step; the walking velocity below is
			// still set, and TURNING zeroes it on the next step.
			if (transform.position.x < origPos.x - maxHorizontalMovement) {
				StartTurn (1);
			}
			if (transform.position.x > origPos.x + maxHorizontalMovement) {
				StartTurn (-1);
			}
		
			if (dir != 0 && !stopAtLedge) {
				jointDrive.mode = JointDriveMode.Velocity;
				moveJoint.targetVelocity = new Vector3 (-dir * speed, 0, 0);
			}
			break;			
		}
		// jointDrive is a copy of the joint's drive, so the mode set above takes effect only here.
		moveJoint.xDrive = jointDrive;
	}

	/// <summary>
	/// Expects rh to hold the forward hit on a Drawing. The upward force is pushForce times the
	/// weight, e.g. 1,000,000 × mass 2 × 9.81 gives about 19.6 million.
	/// </summary>
	bool LiftDrawing ()
	{

		if (rh.rigidbody == groundRb) return false;
		
		liftCount = 0;
		rh.rigidbody.AddForceAtPosition (new Vector3 (0f, pushForce * rh.rigidbody.mass * -Physics.gravity.y, 0f), rh.point);
		jointDrive.mode = JointDriveMode.Velocity;
		moveJoint.targetVelocity = new Vector3 (0f, 0, 0);
		checkForMaxDir_COUNTER = 0;
		state = States.LIFTING_DRAWING;
		
		return true;
	}

	/// <summary>
	/// Both the result and the rh side effect matter to callers; the dir parameter hides the field
	/// of the same name.
	/// </summary>
	bool DirBlocked (Vector3 pos, Vector3 dir, float dist)
	{
	
		Ray r = new Ray (pos, dir);

		Debug.DrawRay (r.origin, r.direction * dist, Color.red);
		if (Physics.Raycast (r, out rh, dist, layerObstacles)) {
			return true;
		}
		return false;
	}
	
	void PutOnHat ()
	{

		if (neverPutOnHat)return;
		// TAKE_OFF_HAT is not excluded, so a hit on top can restart the cycle while the hat comes
		// off.
		if (state == States.PUT_ON_HAT || state == States.PROTECTED)return;
		jointDrive.mode = JointDriveMode.Velocity;
		moveJoint.targetVelocity = new Vector3 (0f, 0, 0);
		beginPutOnHatTime = Time.time;
		state = States.PUT_ON_HAT;

	}

	public void OnCollisionEnter (Collision col)
	{

		// Any contact with Max: with the superMax setting the enemy dies, otherwise Max is sent
		// OnDeath.
		if (col.rigidbody != null && GameHandler.instance.max == col.rigidbody.gameObject) { //dude

			if (SettingsHandler.instance != null && SettingsHandler.superMax) //toggle max invinc
			{
				state = States.DEAD;
				Instantiate (deathDustPrefab, gameObject.transform.position, Quaternion.AngleAxis(0, Vector3.forward));

			} else {
				GameHandler.instance.max.SendMessage ("OnDeath", SendMessageOptions.DontRequireReceiver);
			}

		} else if (col.rigidbody != null && state != States.PROTECTED && 
			GameHandler.instance.max == col.rigidbody.gameObject && 
			col.contacts [0].point.y > transform.position.y + 1) { //hit the top

			PutOnHat ();

		} else if (col.rigidbody != null && state != States.PROTECTED && col.impactForceSum.magnitude > killMagnitude && 
			col.contacts [0].point.y > transform.position.y + 1) {
			
			Drawing d = (Drawing)col.rigidbody.gameObject.GetComponent (typeof(Drawing));
			if (d != null)	d.Delete (true);

			state = States.DEAD;
			Instantiate (deathDustPrefab, gameObject.transform.position, Quaternion.AngleAxis(0, Vector3.forward));
			
			if(spawnInkOnDeath && spawnInk != null)
			{
				Instantiate (spawnInk, gameObject.transform.position, Quaternion.AngleAxis(180, Vector3.up));
			}
			
		} else if (col.gameObject.GetComponent (typeof(Enemy))) {

			Debug.Log("4");
			// From now on, the two enemies pass through each other.
			Physics.IgnoreCollision (col.collider, collider);
		}
	}
	
	/// <summary>
	/// Only decides whether to turn: the TURNING case negates dir, so _dir is only compared to the
	/// current direction.
	/// </summary>
	public void StartTurn (int _dir)
	{
		
		if (dir == _dir) return;

		state = States.TURNING;
		jointDrive.mode = JointDriveMode.Velocity;
		moveJoint.targetVelocity = Vector3.zero;
		
	}
	
	/// <summary>
	/// DEAD has no FixedUpdate case, so no state code runs afterwards; this method doesn't remove
	/// the object.
	/// </summary>
	public void OnDeath ()
	{
		state = States.DEAD;
		Instantiate (deathDustPrefab, gameObject.transform.position, Quaternion.AngleAxis(0, Vector3.forward));
	}

	public void OnDrawGizmos ()
	{

		Gizmos.color = Color.blue;
		// origPos is set only in Start, so in edit mode the range is drawn around the current
		// position.
		if( Application.isPlaying)
			Gizmos.DrawLine (origPos - Vector3.right * maxHorizontalMovement, origPos + Vector3.right * maxHorizontalMovement);
		else
			Gizmos.DrawLine (transform.position - Vector3.right * maxHorizontalMovement, transform.position + Vector3.right * maxHorizontalMovement);
	}
}
