/*
 * Draws control hints through OnGUI while a game is in progress, reading flags that HintTrigger
 * sets on the static instance. Only the first set flag in the order climb, grab, jump, pause, draw
 * is shown. Icons pulse between two sizes every half second, and the draw hint appears as shadowed
 * text.
 */
using UnityEngine;

public class Hints : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last Hints to wake is the one reached.
	/// </summary>
	public static Hints instance;
	public bool showGrabHint, showClimbHint, showDeleteHint, showHintHint, showJumpHint, showDrawHint, showPauseHint;
	public Vector2 offset; 
	public Texture2D arrowUp;
	public Texture2D shift;
	public Texture2D space;
	public Texture2D keyboard;
	public string deleteHint = "B to delete!";
	public string grabHint = "C to grab!";
	public string climbHint = "up to climb!";
	public string hintHint = "C to get hint!";
	public string jumpHint = "UP to jump";
	public string drawHint = "A to draw";
    public string pauseHint = "A + B to pause";

	public GUIStyle gs = new GUIStyle();
	public GUIStyle gsBack = new GUIStyle();
	float lastTime;
	int curFrame;
	void Awake()
	{
		instance = this;

    }
	// Use this for initialization
	void Start () 
	{
		// From here on, offset.y counts from the screen height as read at Start.
		offset += new Vector2(0, Screen.height);
	}
	
	void OnGUI () 
	{


	if(GameHandler.instance == null) return;
	if(!GameHandler.instance.inGame) return;

	// curFrame flips between 0 and 1 every half second of real time and picks the large or small
	// icon.
	if((Time.realtimeSinceStartup - lastTime) > 0.5f)
	{
		lastTime = Time.realtimeSinceStartup;
		curFrame ++;
		if(curFrame > 1)
		{
			curFrame = 0;
		}
	
	}
	string message = "";
		if(showClimbHint)
		{
			if(curFrame == 0)
			{
				// Frame 0 draws 120 px at y 10 and frame 1 draws 104 px at y 20, both centred
				// horizontally, which makes the pulse.
				Rect posLetter = new Rect(Screen.width * 0.5f - 60, 10, 120, 120);
				GUI.DrawTexture(posLetter, arrowUp);
			}
			else
			{
				Rect posLetter = new Rect(Screen.width * 0.5f - 52, 20, 104, 104);
				GUI.DrawTexture(posLetter, arrowUp);
			}
		}
		else if(showGrabHint)
		{
			if(curFrame == 0)
			{
				Rect posLetter = new Rect(Screen.width * 0.5f - 60, 10, 120, 120);
				GUI.DrawTexture(posLetter, shift);
			}
			else
			{
				Rect posLetter = new Rect(Screen.width * 0.5f - 52, 20, 104, 104);
				GUI.DrawTexture(posLetter, shift);
			}
		}
	
	  	else if(showJumpHint)
		{
			if(curFrame == 0)
			{
				Rect posLetter = new Rect(Screen.width * 0.5f - 60, 10, 120, 120);
				GUI.DrawTexture(posLetter, arrowUp);
			}
			else
			{
				Rect posLetter = new Rect(Screen.width * 0.5f - 52, 20, 104, 104);
				GUI.DrawTexture(posLetter, arrowUp);
			}
		}
        else if(showPauseHint)
        {

            if(curFrame == 0)
            {
                // The keyboard image stays fixed; the space image covers it at full size in frame
                // 0 and is inset 12 px at the sides in frame 1.
                Rect posLetter = new Rect(Screen.width * 0.5f - 220, 10, 440, 110);
                GUI.DrawTexture(posLetter, keyboard);

                 posLetter = new Rect(Screen.width * 0.5f - 220, 10, 440, 110);
                GUI.DrawTexture(posLetter, space);
            }
            else
            {
                Rect posLetter = new Rect(Screen.width * 0.5f - 220, 10, 440, 110);
                GUI.DrawTexture(posLetter, keyboard);
                posLetter = new Rect(Screen.width * 0.5f - 208, 14, 416, 104);
                GUI.DrawTexture(posLetter, space);
            }
        }
        else if(showDrawHint)
		{
			// Only the draw hint sets a message, yet the icon hints also reach the text drawing
			// below.
			message = drawHint;
		}
		else return;
			// The text is drawn twice, white 4 px higher and then black, for a shadow.
			GUI.depth = 1;
			gsBack.normal.textColor = Color.white;
			Rect position = new Rect(offset.x, offset.y-4, 50, 50);
			GUI.TextField(position, message, gsBack);
			gs.normal.textColor = Color.black;
			position = new Rect(offset.x, offset.y, 50, 50);
			GUI.TextField(position, message, gs);
			
	
	}
}
