/*
 * Each frame, records running maxima of GameHandler.instance.max's height and its absolute
 * vertical and horizontal velocity. It treats changes in maxScript.onGround as jump boundaries.
 * Leaving the ground captures the start time and position. While airborne, the jump's width and
 * rise are tracked, and landing folds width, height and elapsed time into the record fields that
 * ToString reports.
 */
using UnityEngine;

public class PlaygroundStatsTracker : MonoBehaviour
{
	// DEBUG
	public float maxHeight;
	public float maxHangtime;
	public float maxHorizontalSpeed;
	public float maxVerticalSpeed;
	public float longestJump;
	public float highestJump;
	
	// DEBUG

	
	private GameObject max;
	private Max maxScript;

	private Vector3 jumpStartPos;
	private float jumpWidth;
	private float jumpHeight;
	private bool jumping;
	private float jumpStartTime;
	
	void Start()
	{
		// get max
		this.max = GameHandler.instance.max;
		this.maxScript = GameHandler.instance.maxScript;
	}

	void Update()
	{
		// Skips the frame while no GameHandler exists, for example before one is created.
		if(GameHandler.instance == null)
			return;
		
		// tracking highes
		if(GameHandler.instance.max.transform.position.y > this.maxHeight)
			this.maxHeight = GameHandler.instance.max.transform.position.y;
		
		// track max vertical
		if(Mathf.Abs(GameHandler.instance.max.rigidbody.velocity.y) > this.maxVerticalSpeed)
			this.maxVerticalSpeed = Mathf.Abs(GameHandler.instance.max.rigidbody.velocity.y);
		
		if(Mathf.Abs(GameHandler.instance.max.rigidbody.velocity.x) > this.maxHorizontalSpeed)
			this.maxHorizontalSpeed = Mathf.Abs(GameHandler.instance.max.rigidbody.velocity.x);
		
		// track x and y in jump
		if(this.jumping)
		{
			// Width is the absolute horizontal distance from the start point, so jumps to the left
			// count too, while height counts only the rise above the start.
			if(Mathf.Abs(this.jumpStartPos.x - GameHandler.instance.max.transform.position.x) > this.jumpWidth)
				this.jumpWidth = Mathf.Abs(this.jumpStartPos.x - GameHandler.instance.max.transform.position.x);
			
			if(GameHandler.instance.max.transform.position.y - this.jumpStartPos.y > this.jumpHeight)
				this.jumpHeight = GameHandler.instance.max.transform.position.y - this.jumpStartPos.y;
		}
		 
		// Landing is checked before takeoff, so the frame that ends a jump cannot also start one.
		// For example, a takeoff at Time.time 10.2 and a landing at 11.0 give a hangtime of 0.8.
		if(this.jumping && GameHandler.instance.maxScript.onGround)
		{
			this.jumping = false;
			
			if(this.jumpHeight > this.highestJump)
				this.highestJump = this.jumpHeight; 
			
			if(this.jumpWidth > longestJump) 
				this.longestJump = this.jumpWidth;
			
			if(Time.time - this.jumpStartTime > this.maxHangtime)
				this.maxHangtime = Time.time - this.jumpStartTime;
		}
		
		// Only onGround is tested, so walking off a ledge starts a jump just as a real takeoff
		// does.
		if(!this.jumping && !GameHandler.instance.maxScript.onGround)
		{
			this.jumping = true;
			this.jumpStartTime = Time.time;
			
			this.jumpStartPos = GameHandler.instance.max.transform.position;
		}
		
	}
	
	/// <summary>
	/// Declared without override, so it runs only through a PlaygroundStatsTracker-typed reference,
	/// not through object.ToString.
	/// </summary>
	public string ToString()
	{
		return "maxHeight : "+this.maxHeight + 
			" maxHangtime : "+ this.maxHangtime  +
			" maxHorizontalSpeed : "+ this.maxHorizontalSpeed  +
			" maxVerticalSpeed : "+ this.maxVerticalSpeed  +
			" longestJump : "+ this.longestJump  +
			" highestJump : "+ this.highestJump;
	}
	
	
}
