/*
 * Animates the enemy sprite from an 8×8 tilesheet by shifting the material's texture offset just
 * before each render, choosing frames from the parent Enemy's state. Start binds the put-on,
 * protected and take-off frame ranges for the enemy's Type. Each per-state helper advances
 * curFrame on a timer, resets it to the range start when the state changes, and then loops (run)
 * or holds on the last frame (the others). Enemy reads curFrame back to finish turning, so a turn
 * waits for this animation.
 */
using UnityEngine;

public class EvilGoboAnimation : MonoBehaviour
{

	int[] putOnHat;
	int[] takeOffHat;
	int[] hatOn;

	int colCount = 8; // the number of columns in the tilesheet
	int rowCount = 8; // the number of rows in the tilesheet
	
	// these three are used only to index a frame
	int rowNumber; // the row number of the cell to index (starts from 0)
	int colNumber; // the column number of the cell to index (starts from 0)
	int totalCells = 64; // the amount of cells in the whole tilesheet
	
	int prevFrame = -1;

	Vector2 offset;
	Renderer theRenderer;
	
	/// <summary>
	/// Public because Enemy compares curFrame with runCycle[1] to complete a turn.
	/// </summary>
	public int[] runCycle = { 0, 9 };

	/// <summary>
	/// Each pair is the first and last cell index of one animation range.
	/// </summary>
	int[] suburbiaHatPutOn = { 10, 20 };
	int[] suburbiaHatProtected = { 19, 21 };
	int[] suburbiaHatTakeOff = { 21, 25 };
	
	int[] piratHatPutOn = { 26, 36 };
	int[] piratHatProtected = { 35, 37 };
	int[] piratHatTakeOff = { 37, 41 };

	int[] robotHatPutOn = { 42, 52 };
	int[] robotHatProtected = { 51, 53 };
	int[] robotHatTakeOff = { 53, 57 };
	
	int[] liftCycle = { 58, 63 };
	
	public int curFrame;
	
	/// <summary>
	/// Shared by every state, so the frame timer carries over across a state change.
	/// </summary>
	float lastTime;
	Enemy enemy;
	/// <summary>
	/// The state at the previous render; a difference means the state was just entered, and the
	/// frame restarts.
	/// </summary>
	Enemy.States prevState;
	
	GameObject animationPane;
	Vector3 localPosition;
	
	void Start ()
	{
		
		enemy = (Enemy)transform.parent.GetComponent (typeof(Enemy));
		theRenderer = renderer;
		// Shows a first frame before any render; the enemy is still WALKING at this point, so only
		// the run cycle is needed.
		OnWillRenderObject ();
		
		switch (enemy.type) {
			
		case Enemy.Type.SUBURBIA:
			putOnHat  = suburbiaHatPutOn;
			takeOffHat = suburbiaHatTakeOff;
			hatOn = suburbiaHatProtected; 
			break;
			
		case Enemy.Type.PIRAT:
			putOnHat  = piratHatPutOn;
			takeOffHat = piratHatTakeOff;
			hatOn = piratHatProtected; 
			break;
			
		case Enemy.Type.ROBOT:
			putOnHat  = robotHatPutOn;
			takeOffHat = robotHatTakeOff;
			hatOn = robotHatProtected; 
			break;
		}
		
		
	}
	
	void OnRun ()
	{
	
		// One frame per 0.05 s, so the ten run cells take about half a second; at most one frame
		// advances per render.
		if (Time.time - lastTime > .05) {
			lastTime = Time.time;
			curFrame++;
		}
		// WALKING and TURNING share the cycle, so it continues through a turn instead of
		// restarting.
		if (prevState != Enemy.States.WALKING && prevState != Enemy.States.TURNING) {
			curFrame = runCycle [0];
		}
		if (curFrame > runCycle [1]) {
			curFrame = runCycle [0];
		}
	}

	void OnPutOnHat ()
	{
		
		// Spreads the range over the enemy's putOnHatTime: cells 10 to 20 with 1 s gives one frame
		// per 0.1 s.
		if (Time.time - lastTime > enemy.putOnHatTime/(putOnHat [1] - putOnHat [0])) {
			lastTime = Time.time;
			curFrame++;
		}
		// Reset after the increment, so entering the state shows exactly the first cell.
		if (enemy.state != prevState) {
			curFrame = putOnHat [0];
		}
		if (curFrame >= putOnHat [1] ) {
			curFrame = putOnHat [1];
		}
	}

	void OnProtected ()
	{
		
		if (Time.time - lastTime > .04) {
			lastTime = Time.time;
			curFrame++;
		}
		if (enemy.state != prevState) {
			curFrame = hatOn [0];
		}
		if (curFrame >= hatOn [1] ) {
			curFrame = hatOn [1];

		}

	}

	void OnTakeOffHat ()
	{
		
		// Same pacing as putting the hat on: cells 21 to 25 over 0.5 s gives one frame per 0.125
		// s.
		if (Time.time - lastTime > enemy.takeOffHatTime/(takeOffHat [1] - takeOffHat [0])) {
			lastTime = Time.time;
			curFrame++;
		}
		if (enemy.state != prevState) {
			curFrame = takeOffHat [0];
		}
		if (curFrame >= takeOffHat [1] ) {
			curFrame = takeOffHat [1];
		}

	}
	void OnLift ()
	{
		if (Time.time - lastTime > .05) {
			lastTime = Time.time;
			curFrame++;
		}
		if (enemy.state != prevState) {
			curFrame = liftCycle [0];
		}
		if (curFrame >= liftCycle [1] ) {
			curFrame = liftCycle [1];
		}
	}
	
	public void OnWillRenderObject ()
	{
		
		// IN_JUMP and DEAD have no case, so the sprite freezes on its last frame.
		switch (enemy.state) {
			
		case Enemy.States.WALKING:
			OnRun ();
			break;
			
		case  Enemy.States.PUT_ON_HAT:
			OnPutOnHat ();
			break;
			
		case Enemy.States.TAKE_OFF_HAT:
			OnTakeOffHat ();
			break;
			
		case Enemy.States.PROTECTED: 	
			OnProtected();
			break;
		
		case Enemy.States.LIFTING_DRAWING: 	
			OnLift ();
			break;
			
		case Enemy.States.TURNING: 	
			OnRun ();
			break;
		}
		
		prevState = enemy.state;

		// Accessing renderer.material gives a per-instance material, so writing it only on frame
		// changes avoids needless work.
		if (curFrame != prevFrame)
			SetSpriteAnimation (curFrame, colCount, rowCount, rowNumber, colNumber, totalCells);
			
		prevFrame = curFrame;
	}

	void SetSpriteAnimation (int frame, int colCount, int rowCount, int rowNumber, int colNumber, int totalCells)
	{
		// For frame 9: u = 1, v = 1, cell size 0.125, offset (0.125, 0.75).
		int index = frame % totalCells;
		Vector2 size = new Vector2 (1.0f / colCount, 1.0f / rowCount);
		int uIndex = index % colCount;
		int vIndex = index / colCount;
		// Texture v runs up from the bottom, so row 0 sits at the top of the sheet.
		offset = new Vector2 ((uIndex + colNumber) * size.x, (1.0f - size.y) - (vIndex + rowNumber) * size.y);
		theRenderer.material.SetTextureOffset ("_MainTex", offset);
		theRenderer.material.SetTextureScale ("_MainTex", size);
	}
}
