using UnityEngine;

/// <summary>
/// The menu's GUI on the "GUI Camera" object: per menu state it offers the buttons that open the
/// save slots, the language flags, the world turns and the modes, and it starts a world when one
/// is clicked.
/// </summary>
public class MenuContent : MonoBehaviour
{
	public enum MenuStates
	{
		MAIN_MENU,
		PROFILES,
		DELETE_PROMT
	}
	
	public MenuStates menuState = MenuStates.MAIN_MENU;
	public GameObject logo;
	public Camera guiCam;
	public Profiles profiles;
	public LanguageSelector languageSelector;
	public WorldChooser worldChooser;
	
	private bool guiOn;
	private bool worldTurning;
	private UnlockChecker unlockChecker = new UnlockChecker();
	
	void Awake()
	{
		guiCam = (Camera) gameObject.GetComponent(typeof(Camera));
	}
	
	void Start()
	{
		worldChooser.Init();
		ShowMainMenu();
	}
	
	void Update()
	{
		// WorldChooser turns the GUI off for a turn; it comes back when the turn is done.
		if (worldTurning && !worldChooser.showNext && !worldChooser.showPrev)
		{
			worldTurning = false;
			ShowMainMenu();
		}
	}
	
	public void TurnOffGUI()
	{
		guiOn = false;
	}
	
	public void TurnOnGUI()
	{
		CheckUnlocks();
		guiOn = true;
	}
	
	public void ShowMainMenu()
	{
		menuState = MenuStates.MAIN_MENU;
		TurnOnGUI();
	}
	
	public void ShowProfiles()
	{
		menuState = MenuStates.PROFILES;
		TurnOnGUI();
	}
	
	public void ShowDeletePromt()
	{
		menuState = MenuStates.DELETE_PROMT;
		TurnOnGUI();
	}
	
	private void CheckUnlocks()
	{
		// The totals are read from the active slot; with no slot chosen yet only the cheat code
		// opens anything.
		if (SaveHandler.instance != null && SaveHandler.instance.activeSlot != 0)
		{
			unlockChecker.Check(SaveHandler.instance);
		} else {
			unlockChecker.Check(null);
		}
	}
	
	/// <summary>
	/// Message from WorldButton. A button on one of the chooser's worlds starts that world, any
	/// other button the world in front. Worlds hold five levels each, and level n has build index
	/// n + 1, so world 2 starts at build index 7.
	/// </summary>
	public void GotoWorld(WorldButton wb)
	{
		int world = worldChooser.curActive + 1;
		for (int i = 0; i < worldChooser.worldArr.Length; i++)
		{
			if (worldChooser.worldArr[i] == wb.gameObject) world = i + 1;
		}
		
		CheckUnlocks();
		if (world == 2 && !unlockChecker.pirateWorldUnlocked) return;
		if (world == 3 && !unlockChecker.robotWorldUnlocked) return;
		
		int level = (world - 1) * 5 + 1;
		TurnOffGUI();
		
		if (LoadHandler.instance != null)
		{
			LoadHandler.instance.levelToLoad = level + 1;
			Transition.instance.TransOut("ExecLoad", gameObject);
		
		} else {
		
			Application.LoadLevel(level + 1);
		}
	}
	
	public void ExecLoad()
	{
		// Statics are cleared before loading, as GameHandler.ExecLoad does.
		GameHandler.instance = null;
		MessageHandler.instance = null;
		Tools.instance = null;
		Hints.instance = null;
		AudioMixer.instance = null;
		
		Time.timeScale = 1;
		
		LoadHandler.GotoLoadScreen();
	}
	
	void OnGUI()
	{
		// LanguageSelector switches the GUI camera off while its flags show.
		if (!guiOn || !guiCam.enabled) return;
		
		int lang = SettingsHandler.GET_LANGUAGE();
		
		if (menuState == MenuStates.MAIN_MENU)
		{
			if (GUI.Button(new Rect(20, 20, 200, 40), Consts.chooseSaveSlot[lang]))
			{
				profiles.SendMessage("HandleAction");
			}
			
			if (GUI.Button(new Rect(Screen.width - 170, 20, 150, 40), "Language"))
			{
				TurnOffGUI();
				languageSelector.Show();
			}
			
			if (GUI.Button(new Rect(20, Screen.height * 0.5f - 25, 60, 50), "<"))
			{
				worldTurning = true;
				worldChooser.ShowPrev();
			}
			
			if (GUI.Button(new Rect(Screen.width - 80, Screen.height * 0.5f - 25, 60, 50), ">"))
			{
				worldTurning = true;
				worldChooser.ShowNext();
			}
			
			// One toggle per open mode, in a row along the bottom.
			float x = 20;
			if (unlockChecker.supermaxUnlocked)
			{
				if (GUI.Button(new Rect(x, Screen.height - 60, 150, 40), "Super Max: " + (SettingsHandler.superMax ? "On" : "Off")))
				{
					SettingsHandler.superMax = !SettingsHandler.superMax;
				}
				x += 170;
			}
			if (unlockChecker.speedModeUnlocked)
			{
				if (GUI.Button(new Rect(x, Screen.height - 60, 150, 40), "Speed Mode: " + (SettingsHandler.speedMode ? "On" : "Off")))
				{
					SettingsHandler.speedMode = !SettingsHandler.speedMode;
				}
				x += 170;
			}
			if (unlockChecker.fullMarkerUnlocked)
			{
				if (GUI.Button(new Rect(x, Screen.height - 60, 150, 40), "Full Marker: " + (SettingsHandler.fullMarker ? "On" : "Off")))
				{
					SettingsHandler.fullMarker = !SettingsHandler.fullMarker;
				}
			}
		}
		else if (menuState == MenuStates.PROFILES)
		{
			if (GUI.Button(new Rect(20, Screen.height - 60, 150, 40), "Back"))
			{
				profiles.GoBack();
			}
		}
		else if (menuState == MenuStates.DELETE_PROMT)
		{
			if (GUI.Button(new Rect(Screen.width * 0.5f - 170, Screen.height * 0.5f + 40, 150, 40), "Yes"))
			{
				profiles.DeleteConfirmed();
			}
			
			if (GUI.Button(new Rect(Screen.width * 0.5f + 20, Screen.height * 0.5f + 40, 150, 40), "No"))
			{
				profiles.GoBack();
			}
		}
	}
}
