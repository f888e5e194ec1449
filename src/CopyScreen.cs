/*
 * Runs the white fade that opens a level and each respawn, and switches freeze mode around it.
 * Start sets timeScale to 0 and asks Tools.Invoke for StartFade, which turns on the start camera
 * and this renderer. Update then waits for a first pause press when hints exist, hides the camera
 * and calls FadeOut every frame until the alpha reaches zero. All timing uses
 * Time.realtimeSinceStartup because timeScale stays 0 through the fade. FadeOut ends by resuming
 * play at GameHandler.timeSpeed or by leaving the game frozen, as fromFreezeToGame selects.
 */
using UnityEngine;

public class CopyScreen : MonoBehaviour
{
	private Texture2D tex;
	private float fadeNum;
	private bool started;
	private float time;
	private Camera StartFadeCam;
	public bool initedByPlayer;
	private bool musicInitialized = false;
	[HideInInspector] public bool complete = true;
	private bool copy = true; 
	public bool fromFreezeToGame = true;
	/// <summary>
	/// Fade length in real seconds, compared against fadeNum; a player skip sets it to 0 and
	/// HandleMaxSpawn sets it back to 2.
	/// </summary>
	private float steps = 2f;

	private bool firstTime = true;

	private void Start ()
	{
	
		Message.Instance.Listen("maxDeath", this);
		StartFadeCam = transform.parent.camera;
		GameHandler.instance.lvlStartFade = true;
		Tools.Invoke("StartFade", 0.1f, gameObject);
		Time.timeScale = 0;
	
	}

	private void Update ()
	{ 
		// is the game running?
		if (GameHandler.instance == null) return;
		if (GameHandler.instance.inGame == false) return;

		// On the first fade, when hints exist, Update returns here every frame until pause is
		// pressed (or A and B together on the Wii tester); the press sets steps to 0, so the first
		// FadeOut call already has fadeNum >= steps and the fade ends at once.
		if (firstTime && !initedByPlayer && Hints.instance != null)
		{
		
			Hints.instance.showPauseHint = true;	
		
			if (GameHandler.instance != null)
			{
				if (GameHandler.instance.wiiTester != null && GameHandler.instance.wiiTester.a && GameHandler.instance.wiiTester.b)
				{
				
					initedByPlayer = true;
					Hints.instance.showPauseHint = false;	
					
					time = Time.realtimeSinceStartup;
					steps = 0;
				
				} else if (Input.GetButtonDown("Pause") && Application.platform != RuntimePlatform.WiiPlayer)
				{
				
					initedByPlayer = true;
					Hints.instance.showPauseHint = false;	
					
					time = Time.realtimeSinceStartup;
					steps = 0;
				
				}
				else
				{
					return;
				}
			
			}
			
		}
	
		if (complete == true) return;

	
		if (started == false)
		{
			started = true;
			time = Time.realtimeSinceStartup;
		
		}
	
		if (GameHandler.instance == null) return;
	
		// Wait 0.05 s of real time after the fade starts before hiding the start camera and
		// fading; once fading, FadeOut runs every frame.
		if (fadeNum > 0 || (time + 0.05f) < Time.realtimeSinceStartup)
		{
			
			StartFadeCam.enabled = false;
		
			// Freeze toggles the flag, so calling it while frozen clears freezeMode and sets
			// timeScale to timeSpeed; the next line holds time at 0 until FadeOut restores it.
			if (fromFreezeToGame)
			{
			
				if (GameHandler.instance.freezeMode)
				{
					GameHandler.instance.Freeze();
					Time.timeScale = 0f;
				}
			
			} else {

				if (GameHandler.instance.freezeMode == false)
				{
					GameHandler.instance.Freeze();
					Time.timeScale = 0f;
				}
			
			}
			FadeOut();
		
		}
		
		
	}

	private void StartFade ()
	{
	
		complete = false;
		StartFadeCam.enabled = true;
		renderer.enabled = true;
		time = Time.realtimeSinceStartup;

		GameHandler.instance.lockControls = true;
		fadeNum = 0f;
	
	
		// StartFade freezes a running game here, and the fromFreezeToGame branch in Update
		// defrosts it on the first fading frame, so both OnFreeze and OnDefrost go out;
		// musicInitialized keeps StartMusic from being requested twice.
		if (fromFreezeToGame && GameHandler.instance.freezeMode == false)
		{
			
			if (musicInitialized == false)
			{
				Tools.Invoke("StartMusic", 1.8f, gameObject);
				musicInitialized = true;
			
			}
			
			GameHandler.instance.Freeze();
		
		}

	}

	private void StartMusic ()
	{

		Message.Instance.Send("startFade", "HandleStartMusic", null);
	
	}

	public void DeathAnimationComplete ()
	{
	
		Destroy(GameHandler.instance.max);
		GameHandler.instance.maxScript.MakeNewMax();
		GameHandler.instance.camScroller.SnapCamera();
		ActivityArea area = (ActivityArea) GameHandler.instance.activityArea.GetComponent(typeof(ActivityArea));
		area.SetArea();
		Message.Instance.Send("startFade", "HandleBlackout", null);

		// fade in from black
		GameHandler.instance.fadeToBlack.sendMessageOnComplete = true;
		GameHandler.instance.fadeToBlack.messageTarget = GameHandler.instance.max;
		GameHandler.instance.fadeToBlack.message = "Spawn";
		GameHandler.instance.fadeToBlack.startAlpha = 1;
		GameHandler.instance.fadeToBlack.targetAlpha = 0;
		GameHandler.instance.fadeToBlack.duration = 30;
		GameHandler.instance.fadeToBlack.StartTween();
	
	}

	private void SetTimeScaleToZero()
	{
	
		Time.timeScale = 0;
	
	}

	public void HandleMaxDeath ()
	{
	
		Message.Instance.Send("startFade", "HandleEndGame", null);
		GameHandler.instance.Freeze();
	
	}

	public void HandleMaxSpawn ()
	{
	
		// Setting steps back to 2 undoes a player skip from the first fade, so a respawn fade
		// lasts two real seconds.
		fromFreezeToGame = true;
		steps = 2f;
		Message.Instance.Send("startFade", "HandleResumeGameFade", null);
		StartFade();
	
	}

	private void FadeOut ()
	{

		Material mat = gameObject.renderer.material;
		mat.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// fadeNum counts real seconds since fading began; with steps 2, fadeNum 0.5 gives Lerp t
		// 0.25 and alpha 0.75, and the screen is fully clear at 2.
		mat.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), fadeNum / steps);
		fadeNum += Time.realtimeSinceStartup - time;
		time = Time.realtimeSinceStartup;
	
		if (fadeNum >= steps)
		{
			
			// Only the first completed fade sends HandleBeginGame and clears beginGamePauseMode,
			// which lets GameHandler.Update run its per-frame input; later fades send
			// HandleResumeGame.
			if (fromFreezeToGame)
			{
				if (firstTime)
				{
				
					Message.Instance.Send("startFade", "HandleBeginGame", null);
					firstTime = false;
					GameHandler.instance.beginGamePauseMode = false;
				
				} else {
				
					Message.Instance.Send("startFade", "HandleResumeGame", null);
				
				}
				
				GameHandler.instance.freezeMode = false;
				GameHandler.instance.lockControls = false;
				Time.timeScale = GameHandler.instance.timeSpeed;
			
			
			} else {
			
				GameHandler.instance.freezeMode = true;
				Time.timeScale = 0;
			
			}
			renderer.enabled = false;
			GameHandler.instance.lvlStartFade = false;
			complete = true;
		
		}
	
	}
}
