/*
 * Per-scene controller that publishes itself through the static instance in Awake so other scripts
 * can reach the player, pen, cameras and fades. Awake finds the scene objects and applies the
 * super max and speed settings. Start sets up the pen and menu and plays the incoming transition,
 * which sets inGame once TransDone runs. FixedUpdate ticks the player and the registered activity
 * handlers, while Update tracks real time and handles cheats and the pause toggle through Freeze.
 * Level changes go through Transition.TransOut, whose ExecLoad or ExecGotoMenu callback clears the
 * static instances and resets timeScale before loading.
 */
using UnityEngine;
using System.Collections;

public class GameHandler : MonoBehaviour
{
	public bool freezeMode = false;

	/// <summary>
	/// Normal timeScale for play; Freeze and CopyScreen set Time.timeScale back to this value, and
	/// speed mode raises it to 1.65.
	/// </summary>
	public float timeSpeed;
	public GameObject max;
	public Max maxScript;
	public MaxSounds maxSounds;
	public ActivityArea activityArea;
	public GameObject pen;
	public GameObject penEnd;
	public Pen penScript;
	public Score score;
	public Camera cam;
	public Camera penCam;
	public CameraScroller camScroller;
	private bool freezeComboActivated = false;
	public WiiTester wiiTester;
	public bool inGame;
	public bool levelDone;
	public EndLevelFeedback elf;
	public CopyScreen startFade;
	public AlphaTween fadeToBlack;
	public int startTime;
	public GameObject maxCamera;
	public Vector3 spawnPoint;
	public GameObject endZone;
	public static GameHandler instance;
	public GameObject maxPrefab;
	public Message message;
	public GameObject superMaxPrefab;
	public bool inkPickupMade = false;
	public bool pickupMade = false;
	public bool checkPointMade = false;
	public bool evilGobo;
	public bool lockControls = false;
	public GameObject ingameMenu;
	public IngameMenu inGameMenuScript;
	public float timeNotInLevel = 0;
	public MonsterStealingInkScript monsterStealingInk;
	public bool lvlStartFade = false;
	/// <summary>
	/// Entries are cast to ActivityHandler and ticked in FixedUpdate; null entries are skipped, not
	/// removed.
	/// </summary>
	public ArrayList activtityHandlers = new ArrayList();
	public AudioListener audioListener;
	/// <summary>
	/// -1 marks that no frame has been timed yet, so the first Update measures a delta of 0.
	/// </summary>
	private float lastRealTimeSinceStart = -1f;
	public bool beginGamePauseMode = true;
	
	public void Awake ()
	{

		GameHandler.instance = this;
		
		cam = (Camera) gameObject.GetComponent(typeof(Camera));
	
		// ChangeToSpeedMode below sets timeScale again with its own timeSpeed.
		Time.timeScale = timeSpeed;
		startTime = (int) Time.realtimeSinceStartup;
		
		freezeMode = false;
		
		// SetStatics must run before InitObjects, which calls Init on the score it assigns, and
		// before ChangeToSuperMax, which replaces the max it finds; maxSounds.Init comes last so
		// it initializes the sounds of whichever max is now in place.
		SetStatics();
		InitObjects();
		
		if (SettingsHandler.superMax == true)
		{
			
			ChangeToSuperMax();
			
		}
		
		
		if (SettingsHandler.speedMode == true)
		{
	
			
			ChangeToSpeedMode();
		
		}

		maxSounds.Init();
	
	}

	public void Start ()
	{

		Application.targetFrameRate = -1;
		
		penEnd = penScript.penEnd;
		
		if (penEnd == null)
		{
		
			Debug.Log("ERROR could not find :::Pen END");
		
		}

		if (elf != null)
		elf.Init();
		
		penScript.Init();
		
		GameObject tempIngameMenu = (GameObject) Instantiate(ingameMenu);
		inGameMenuScript = (IngameMenu) tempIngameMenu.GetComponent(typeof(IngameMenu));
		
		if (Transition.instance != null)
		{
			// Outside level index 1, the level ExecGotoMenu loads, the outgoing transition runs
			// first with StartTransIn as its callback, and the load screen's material is copied to
			// the dummy loader, which stays shown until StartTransIn hides it while the real load
			// screen object is deactivated.
			if (Application.loadedLevel != 1)
			{
			
				Transition.instance.TransOut("StartTransIn", gameObject);
			
			
			
				LoadScreen loadScreen = (LoadScreen) GameObject.FindObjectOfType(typeof(LoadScreen));
				GameObject loadScreenObject = loadScreen.gameObject;
				
				Transition.instance.dummyLoader.renderer.material = loadScreenObject.renderer.material;
				Transition.instance.dummyLoader.renderer.enabled = true;
			
				loadScreenObject.active = false;
			
			} else {
			
				StartTransIn();
			
			}
			
		
		} else {
		
			// Without a Transition there is no TransDone callback, so play starts at once.
			inGame = true;
		
		}
		
		if (Application.platform == RuntimePlatform.WiiPlayer)
		{
		
			wiiTester = (WiiTester) GameObject.FindObjectOfType(typeof(WiiTester));
	
		}
		
		levelDone = false;
		
		Physics.gravity = new Vector3(0, -150, 0);
		
		if (SettingsHandler.fullMarker == true)
		{
			
			ChangeToFullMarker();

		}


	}

	private void ChangeToSuperMax ()
	{
	
		SettingsHandler.superMax = true;
		Debug.Log("set super max");
	
		maxScript.destroyOnStart = true;
	
		maxPrefab = superMaxPrefab;
		
		if (maxCamera != null)
		{
			maxCamera.transform.parent = null;
		}
		
		Destroy(max);
	
		// Destroy is deferred to the end of the frame, so the old max's position and rotation can
		// still be read for its replacement.
		max = (GameObject) Instantiate(superMaxPrefab, max.transform.position, max.transform.rotation);
		maxScript = (Max) max.GetComponent(typeof(Max));
		maxScript.isSuperMax = true;
		
		maxSounds = (MaxSounds) max.GetComponent(typeof(MaxSounds));

	}

	private void ChangeToSpeedMode ()
	{
	
		SettingsHandler.speedMode = true;
		timeSpeed = 1.65f;
		Time.timeScale = timeSpeed;
	
	}
	
	private void ChangeToFullMarker ()
	{
		
		SettingsHandler.fullMarker = true;
		
		// Full marker mode removes every InkPowerUp in the scene and fills the pen to capacity
		// instead.
		Object[] objects = GameObject.FindSceneObjectsOfType(typeof(InkPowerUp));
		Debug.Log("CHANGE TO FULL MARKER! DESTROYING PICKUPS : " + objects.Length);

		for (var i = 0; i < objects.Length; i++) 
		{
			Debug.Log("DESTROYING : " + objects[i]);
			Destroy(((InkPowerUp) objects[i]).gameObject);
		}
	
		penScript.ReplenishInk(penScript.inkCapacity, true);

	}

	public void StartTransIn ()
	{
		
		Transition.instance.TransIn("TransDone", gameObject);
		Transition.instance.dummyLoader.renderer.enabled = false;
		
	}

	public void TransDone ()
	{
		
		// Last step of the chain StartTransIn then TransIn; when a Transition exists, inGame only
		// becomes true here.
		Transition.instance.dummyLoader.transform.parent.camera.enabled = false;
		inGame = true;
		
		LoadScreen loadScr = (LoadScreen) GameObject.FindObjectOfType(typeof(LoadScreen));
		if (loadScr != null) Destroy(loadScr.gameObject);
		
	}
	
	public void UpdateActivityHandlersNow ()
	{
		
		// Same walk as FixedUpdate, but calls UpdateForced and ignores inGame.
		for (int i = 0 ; i < instance.activtityHandlers.Count ; i++)
		{
			ActivityHandler actHandler = (ActivityHandler) instance.activtityHandlers[i];
			
			if (actHandler != null)
			{
				actHandler.UpdateForced();
			}
		}
	
	}

	public void SetStatics ()
	{

		Debug.Log("SetStatics");
		
		// Each lookup takes the first object of its type found, so the scene is expected to hold
		// one Max, Pen, CopyScreen and ActivityArea; spawnPoint keeps the max's starting position.
		maxScript = (Max) GameObject.FindObjectOfType(typeof(Max));
		max = maxScript.gameObject;
	
		if (max == null)
		{
			Debug.Log("ERROR could not find :::max");
		}
		
		if (max != null)
		{
		
			spawnPoint = max.transform.position;
			maxSounds = (MaxSounds) max.GetComponent(typeof(MaxSounds));
		
		}

		if (GameObject.FindObjectOfType(typeof(EndTrigger)))
		{
			EndTrigger endTrigger = (EndTrigger) GameObject.FindObjectOfType(typeof(EndTrigger));
			endZone = endTrigger.gameObject;
		}
		
		
		penScript = (Pen) GameObject.FindObjectOfType(typeof(Pen));
		pen = penScript.gameObject;
		
		
		if (pen == null)
		{
		
			Debug.Log("ERROR could not find :::Pen");
		
		}
		
		elf = (EndLevelFeedback) GameObject.FindObjectOfType(typeof(EndLevelFeedback));

		startFade = (CopyScreen) GameObject.FindObjectOfType(typeof(CopyScreen));
		if (startFade == null)
		{
			Debug.Log("ERROR could not find :::startFade");
		}
		
		activityArea = (ActivityArea) GameObject.FindObjectOfType(typeof(ActivityArea));
		if (activityArea == null)
		{
			Debug.Log("ERROR could not find :::activityArea");
		}
		
		score = (Score) gameObject.GetComponent(typeof(Score));
		// camScroller is taken from this object's parent, and the AudioListener from that
		// scroller's children.
		camScroller = (CameraScroller) transform.parent.GetComponent(typeof(CameraScroller));
		
		audioListener = (AudioListener) camScroller.GetComponentInChildren(typeof(AudioListener));

	}
	
	public void FixedUpdate ()
	{
		
		if (instance != null)
		{
		
			// The player is ticked every physics step even before inGame, while activity handlers
			// wait for inGame.
			if (instance.maxScript != null)
			instance.maxScript.UpdateNow();
			
		}
		
		
		
		if (inGame == false) return;
		
		for (int i = 0 ; i < instance.activtityHandlers.Count ; i++)
		{
			
			ActivityHandler actHandler = (ActivityHandler) instance.activtityHandlers[i];
			
			if (actHandler != null)
			{
				actHandler.UpdateNow();
			}
			
		}
		
	}

	public void InitObjects ()
	{
		
		message.Init();
		score.Init();
		
        Debug.Log("3");
	
	}
	
	public void Update ()
	{

		if (lastRealTimeSinceStart == -1) lastRealTimeSinceStart = Time.realtimeSinceStartup;
		
		float deltaTime =  Time.realtimeSinceStartup - lastRealTimeSinceStart;
		lastRealTimeSinceStart =Time.realtimeSinceStartup;
		
		// timeNotInLevel adds up real seconds spent outside play, such as during the transition or
		// before the first start fade completes.
		if (inGame == false || beginGamePauseMode == true)
		{
			timeNotInLevel += deltaTime;
			return;
		}
		// is the game running?
		if (GameHandler.instance == null) return;
		
		// If the player or pen object has been destroyed, the references are found again and
		// Message and Score are reinitialized.
		if (max == null || pen == null)
		{
			SetStatics();
			InitObjects();
		}
	
		if (lockControls == true) return;
	
	
		
		CheatCodeChecker.UpdateCheatCodePC();
		
		// checkpoint skip cheat
		if (CheatCodeChecker.CheckCode(CheatCodeChecker.nextCheckpointCheatCode))
		{
			score.GotoNextCheckPoint();
		}
	
		// full ink cheat
		if (CheatCodeChecker.CheckCode(CheatCodeChecker.fullInkCheatCode))
		{
			penScript.ReplenishInk(penScript.inkCapacity, false);
		}
	
		
		if (wiiTester != null)
		{
			
			// wii mode, pause button combo
			if (wiiTester.a && wiiTester.b && !freezeComboActivated)
			{
				freezeComboActivated = true;
				Freeze();
			
			} else if (!wiiTester.a || !wiiTester.b) {
			
				freezeComboActivated = false;

			}
		} else {
						
			if (Input.GetButtonDown("Pause"))
			{
		
		
				Freeze();
		
			}
			
		}
	
	}

	public void Freeze ()
	{

		// Each call flips the state, so a caller must know the current freezeMode; OnFreeze or
		// OnDefrost is sent under the "freeze" key to match.
		freezeMode = !freezeMode;
		
		if (freezeMode)
		{

			Time.timeScale = 0;

			Message.Instance.Send("freeze", "OnFreeze", null);
			
		} else {

			Time.timeScale = timeSpeed;

			Message.Instance.Send("freeze", "OnDefrost", null);
			
		}

	}

	public void CleanLevel ()
	{
		
		// With a LoadHandler, leaving goes through the outgoing transition and its callback loads
		// the level; without one, the current scene is reloaded directly.
		if (LoadHandler.instance != null)
		{
			
			LoadHandler.instance.levelToLoad = 1;
			Transition.instance.TransOut("ExecGotoMenu", gameObject);
		
		} else {
		
			Application.LoadLevel(Application.loadedLevel);
			
		}

	}

	public void NextLevel ()
	{
		
		if (LoadHandler.instance != null)
		{
			
			LoadHandler.instance.levelToLoad = Application.loadedLevel + 1;
			Transition.instance.TransOut("ExecLoad", gameObject);
		
		} else {

			Application.LoadLevel(Application.loadedLevel);
		}

	}

	public void RetryLevel ()
	{
		
		if (LoadHandler.instance != null)
		{
			
			LoadHandler.instance.levelToLoad = Application.loadedLevel;
			Transition.instance.TransOut("ExecLoad", gameObject);
		
		} else {

			Application.LoadLevel(Application.loadedLevel);
		}

	}
 
	public void ExecLoad ()
	{

		LevelAttributes tempLa = LevelAttributes.GetInstance();
		tempLa = null;
		
		// Clearing the static instances drops references to this scene's objects before the next
		// scene loads.
		GameHandler.instance = null;
		MessageHandler.instance = null;
		Tools.instance = null;
		Hints.instance = null;
		AudioMixer.instance = null;
		
		Metronom metInstance = Metronom.getInstance();
		metInstance = null;
		
		// Time.timeScale is global and survives the scene load, so it is reset from a possible 0
		// or 1.65.
		Time.timeScale = 1;
		
		LoadHandler.GotoLoadScreen();  // goto load screen
	
	}

	public void ExecGotoMenu ()
	{
		
		LevelAttributes tempLa = LevelAttributes.GetInstance();
		tempLa = null;
		GameHandler.instance = null;
		Tools.instance = null;
		MessageHandler.instance = null;
		Hints.instance = null;
		AudioMixer.instance = null;
		
		Metronom metInstance = Metronom.getInstance();
		metInstance = null;
		
		Time.timeScale = 1;
		Application.LoadLevel(1);
	
	}

}
