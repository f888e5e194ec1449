using UnityEngine;

/// <summary>
/// The hero: runs, jumps, pushes and pulls bodies, dies on an enemy's touch and is made anew at
/// the spawn point. GameHandler drives him each physics step through UpdateNow.
/// </summary>
public class Max : MonoBehaviour
{
	public MaxStates state = new MaxStates();
	public bool onGround;
	public Joint grabJoint;
	public bool destroyOnStart;
	public bool isSuperMax;

	public float runSpeed = 30f;
	public float jumpSpeed = 60f;
	public float groundRayLength = 3f;
	public float grabDistance = 4f;
	// Seconds of real time between the death and the fade to black; game time is frozen by then.
	public float deathDuration = 1f;

	private MaxSounds sounds;
	private int groundMask;
	private bool jumpHeld;
	private int dir = 1;
	private bool dead;

	private void Awake ()
	{

		sounds = (MaxSounds) GetComponent(typeof(MaxSounds));
		// Everything but triggers counts as ground or as a body to grab.
		groundMask = ~(1 << LayerMask.NameToLayer("Triggers"));

	}

	private void Start ()
	{

		if (destroyOnStart)
		{
			Destroy(gameObject);
		}

	}

	public void UpdateNow ()
	{

		if (dead) return;

		bool wasOnGround = onGround;
		RaycastHit hit;
		onGround = Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, groundRayLength, groundMask);

		float move = Input.GetAxis("Horizontal");
		// The button is read per physics step, so a press is caught even in a frame with no step.
		bool jumpPressed = Input.GetButton("Jump") && !jumpHeld;
		jumpHeld = Input.GetButton("Jump");

		Vector3 velocity = rigidbody.velocity;
		velocity.x = move * runSpeed;

		bool jumped = false;

		if (onGround && jumpPressed)
		{
			velocity.y = jumpSpeed;
			jumped = true;
			sounds.jump = true;
		}

		rigidbody.velocity = velocity;

		if (onGround && !wasOnGround)
		{
			sounds.land = true;
		}

		sounds.run = onGround && move != 0;

		// The facing side is kept while holding, so pulling does not turn him round.
		if (grabJoint == null)
		{
			if (move > 0) dir = 1;
			if (move < 0) dir = -1;
		}

		UpdateGrab();

		MaxStates.SubStates newState;

		if (!onGround || jumped)
		{
			if (velocity.y > 0)
			{
				newState = MaxStates.SubStates.IN_AIR_JUMPING;
			} else {
				newState = MaxStates.SubStates.IN_AIR_FALLING;
			}
		} else if (grabJoint != null) {
			newState = MaxStates.SubStates.ON_GROUND_PUSH_PULL;
		} else if (move != 0) {
			newState = MaxStates.SubStates.ON_GROUND_RUNNING;
		} else {
			newState = MaxStates.SubStates.ON_GROUND_IDLE;
		}

		SetSubState(newState);

	}

	/// <summary>
	/// While Push/Pull is held on the ground, the body next to the hero on the side he faces is
	/// held by a joint that locks it to him along x; releasing the button lets it go.
	/// </summary>
	private void UpdateGrab ()
	{

		if (Input.GetButton("Push/Pull") == false)
		{
			if (grabJoint != null)
			{
				Destroy(grabJoint);
				grabJoint = null;
			}
			return;
		}

		if (grabJoint != null || onGround == false) return;

		RaycastHit hit;

		if (Physics.Raycast(new Ray(transform.position, Vector3.right * dir), out hit, grabDistance, groundMask) && hit.rigidbody != null)
		{
			ConfigurableJoint joint = (ConfigurableJoint) gameObject.AddComponent(typeof(ConfigurableJoint));
			joint.xMotion = ConfigurableJointMotion.Locked;
			joint.connectedBody = hit.rigidbody;
			grabJoint = joint;
			sounds.grab = true;
		}

	}

	private void SetSubState (MaxStates.SubStates newState)
	{

		if (state.subState == newState)
		{
			state.subStateDuration++;
		} else {
			state.subState = newState;
			state.subStateDuration = 0;
		}

	}

	/// <summary>
	/// Sent by an enemy's touch.
	/// </summary>
	public void OnDeath ()
	{

		// Enemies keep touching the body; a second "maxDeath" would toggle the freeze back off.
		if (dead) return;

		dead = true;
		SetSubState(MaxStates.SubStates.DEAD);

		Message.Instance.Send("maxDeath", "HandleMaxDeath", null);
		Tools.Invoke("DeathOver", deathDuration, gameObject);

	}

	/// <summary>
	/// Fades to black, then CopyScreen makes the new hero and fades back in.
	/// </summary>
	private void DeathOver ()
	{

		AlphaTween fade = GameHandler.instance.fadeToBlack;
		fade.sendMessageOnComplete = true;
		fade.messageTarget = GameHandler.instance.startFade.gameObject;
		fade.message = "DeathAnimationComplete";
		fade.startAlpha = 0;
		fade.targetAlpha = 1;
		fade.duration = 30;
		fade.StartTween();

	}

	/// <summary>
	/// Called on the dead hero: the new one stands at the spawn point and GameHandler points at it.
	/// </summary>
	public void MakeNewMax ()
	{

		GameHandler handler = GameHandler.instance;

		GameObject newMax = (GameObject) Instantiate(handler.maxPrefab, handler.spawnPoint, handler.maxPrefab.transform.rotation);
		// Triggers and MusicLooper know the hero by name.
		newMax.name = "Max";

		handler.max = newMax;
		handler.maxScript = (Max) newMax.GetComponent(typeof(Max));
		// The state object is handed on, since MusicLooper keeps the one it read at its start.
		handler.maxScript.state = state;
		handler.maxScript.isSuperMax = isSuperMax;

		handler.maxSounds = (MaxSounds) newMax.GetComponent(typeof(MaxSounds));
		handler.maxSounds.Init();

	}

	/// <summary>
	/// Sent by the fade from black when the new hero is in place.
	/// </summary>
	public void Spawn ()
	{

		Message.Instance.Send("maxDeath", "HandleMaxSpawn", null);

	}

}
