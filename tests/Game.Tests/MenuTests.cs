/*
 * Drives the menu scene through mouse clicks and checks the language flags, the save slot screen,
 * its delete prompt and the world chooser against the save and settings state. Each test starts a
 * fresh session and calls Start, which creates the settings, save and load handlers. LoadMenu then
 * registers the game's build order and loads index 1, whose build action fills a Menu with
 * references to the parts it creates. ClickGUI clicks at GUI coordinates, and ClickOn clicks on
 * world objects by projecting them through the menu camera with Levels.Screen. Start(true) resets
 * the engine but keeps the save file, so a later LoadMenu reads what the earlier run stored.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene (build index 1): language flags, save slots and the world chooser.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Build fills these references so the tests can click the parts and inspect them. The array
	/// sizes match the loops in Build: eight flags, three slots with their delete buttons and
	/// texts, and three worlds.
	/// </summary>
	class Menu
	{
		public Camera cam;
		public MenuContent content;
		public LanguageSelector languages;
		public Profiles profiles;
		public WorldChooser chooser;
		/// <summary>
		/// Holds the flag GameObjects that ClickOn needs, while languages.glows holds their
		/// FlagGlow components.
		/// </summary>
		public GameObject[] glows = new GameObject[8];
		public SaveSlotGlow[] slots = new SaveSlotGlow[3];
		public SaveSlotDeleteBtn[] deletes = new SaveSlotDeleteBtn[3];
		public Label[] slotTexts = new Label[3];
		public GameObject[] worlds = new GameObject[3];
	}

	// A run of the game (restart: the next one, over the same save file) with the handlers StartGame leaves.
	static void Start(bool restart)
	{
		// The path is read before the reset and set again after it, so a restarted run opens the
		// same save file as the run before it.
		string file = PlayerPrefs.FilePath;
		if (restart)
			Engine.Reset();
		PlayerPrefs.FilePath = file;
		new GameObject("SettingsHandler", typeof(SettingsHandler));
		Levels.StartSave();
		new GameObject("LoadHandler", typeof(LoadHandler));
	}

	// Build order as the game's: start, menu, levels 1 to 15, loader. Loads the menu.
	static Menu LoadMenu()
	{
		Menu m = new Menu();
		// Registration order sets the build indices: start is 0, menu is 1, level N is N + 1
		// (level1 to level15 are 2 to 16), and loader is 17. Only the menu has a build action.
		Engine.RegisterLevel("start", null);
		Engine.RegisterLevel("menu", () => Build(m));
		for (int level = 1; level <= 15; level++)
			Engine.RegisterLevel("level" + level, null);
		Engine.RegisterLevel("loader", null);
		Application.LoadLevel(1);
		// Gives the menu two frames to run before the first click.
		Levels.Frames(2);
		return m;
	}

	// The flags, slots and worlds are clicked through the main camera; the GUI camera goes off
	// while the flags show.
	static void Build(Menu m)
	{
		GameObject camObject = new GameObject("Main Camera", typeof(Camera));
		camObject.tag = "MainCamera";
		// Sits 20 units in front of the z 0 plane, where the flags, slots and delete buttons
		// stand.
		camObject.transform.position = new Vector3(0, 0, -20);
		m.cam = (Camera)camObject.camera;
		new GameObject("Tools", typeof(Tools));
		Program.BuildTransition();

		GameObject gui = new GameObject("GUI Camera", typeof(Camera));
		m.content = (MenuContent)gui.AddComponent(typeof(MenuContent));
		m.content.logo = new GameObject("Logo");

		m.languages = (LanguageSelector)new GameObject("Language Selector").AddComponent(typeof(LanguageSelector));
		m.languages.mc = m.content;
		m.languages.flags = new GameObject("Flags", typeof(MeshRenderer));
		m.languages.fadeToBlack = new GameObject("Fade", typeof(MeshRenderer));
		m.languages.langButton = new GameObject("Language Button");
		m.languages.glows = new FlagGlow[8];
		for (int i = 0; i < 8; i++)
		{
			// The flags stand in a row at y 8, at x = 2i - 7, which runs from -7 to 7. glows[7] is
			// the flag at x 7.
			m.glows[i] = Clickable("Glow" + (i + 1), new Vector3(2 * i - 7, 8, 0), typeof(FlagGlow));
			m.languages.glows[i] = (FlagGlow)m.glows[i].GetComponent(typeof(FlagGlow));
		}

		m.profiles = (Profiles)new GameObject("Profiles", typeof(AudioSource), typeof(Profiles)).GetComponent(typeof(Profiles));
		m.profiles.title = Text("Title");
		m.profiles.posTweensToStart = Tweens(5, null);
		m.profiles.posTweensToStop = Tweens(1, null);
		// Only the delete prompt's tweens have a message target, and that target is the Profiles
		// object.
		m.profiles.posTweensDeletePromt = Tweens(2, m.profiles.gameObject);
		m.profiles.saveSlotIcons = m.slots;
		m.profiles.saveSlotDeleteBtns = m.deletes;
		m.profiles.slotTexts = m.slotTexts;
		for (int i = 0; i < 3; i++)
		{
			// The slots stand at x -5, 0 and 5 on y 2, and each delete button stands above its
			// slot on y 5. Slot array index i belongs to save slot i + 1.
			m.slots[i] = (SaveSlotGlow)Clickable("Slot" + i, new Vector3(5 * i - 5, 2, 0), typeof(SaveSlotGlow)).GetComponent(typeof(SaveSlotGlow));
			m.slots[i].profiles = m.profiles;
			m.deletes[i] = (SaveSlotDeleteBtn)Clickable("Delete" + i, new Vector3(5 * i - 5, 5, 0), typeof(SaveSlotDeleteBtn)).GetComponent(typeof(SaveSlotDeleteBtn));
			m.deletes[i].profiles = m.profiles;
			m.slotTexts[i] = Text("Slot Text" + i);
		}

		GameObject playgame = new GameObject("Play Game");
		m.chooser = (WorldChooser)new GameObject("World Chooser").AddComponent(typeof(WorldChooser));
		m.chooser.mc = m.content;
		m.chooser.STEPS = 60;
		m.chooser.playgame = playgame;
		for (int i = 0; i < 3; i++)
		{
			// Each world gets a different x, y and z, from (-6, -6, 0) to (6, -4, 10). This lets
			// the chooser test tell from position alone which place a world holds. Each world also
			// gets a back tween on Play Game that aims at it and does not play on start.
			m.worlds[i] = Clickable("World" + (i + 1), new Vector3(6 * i - 6, -6 + i, 5 * i), typeof(WorldButton));
			m.chooser.worldArr[i] = m.worlds[i];
			PositionTween back = (PositionTween)playgame.AddComponent(typeof(PositionTween));
			back.playOnStart = false;
			back.target = m.worlds[i].transform;
		}
		// These links are set last, after the three parts they point to exist.
		m.content.profiles = m.profiles;
		m.content.languageSelector = m.languages;
		m.content.worldChooser = m.chooser;
	}

	// A clickable menu part: renderer, collider, sound, its glow as child 0.
	static GameObject Clickable(string name, Vector3 position, Type script)
	{
		GameObject go = new GameObject(name, typeof(MeshRenderer), typeof(BoxCollider), typeof(AudioSource));
		// The 2 by 2 box is centred on the object, so a click projected from its position lands on
		// it.
		go.transform.position = position;
		((BoxCollider)go.collider).size = new Vector3(2, 2, 0.2f);
		// The glow is created before the script is added, so it is already child 0 when the script
		// arrives.
		new GameObject(name + " Glow", typeof(MeshRenderer)).transform.parent = go.transform;
		go.AddComponent(script);
		return go;
	}

	static Label Text(string name)
	{
		// The tests read the shown string through the label's changeText.
		return (Label)new GameObject(name, typeof(MeshRenderer), typeof(TextMesh), typeof(ChangeText), typeof(Label)).GetComponent(typeof(Label));
	}

	static PositionTween[] Tweens(int count, GameObject messageTarget)
	{
		PositionTween[] tweens = new PositionTween[count];
		for (int i = 0; i < count; i++)
		{
			// Each panel moves relative to where it started, takes one second, and waits until it
			// is played.
			tweens[i] = (PositionTween)new GameObject("Panel" + i).AddComponent(typeof(PositionTween));
			tweens[i].playOnStart = false;
			tweens[i].duration = 1;
			tweens[i].targetPosInRelationToStartPos = true;
			tweens[i].messageTarget = messageTarget;
		}
		return tweens;
	}

	// Mouse button 0 down and up at a GUI point (y down from the top of the screen).
	static void ClickGUI(float x, float y)
	{
		// GUI y counts down from the top, but the mouse position counts up from the bottom. A GUI
		// y of 40 therefore becomes Screen.height - 40.
		Input.SetMousePosition(x, Screen.height - y);
		Click();
	}

	static void ClickOn(Menu m, GameObject go)
	{
		Vector3 p = Levels.Screen(go.transform.position, m.cam);
		Input.SetMousePosition(p.x, p.y);
		// One frame passes at the new position before the press.
		Levels.Frames(1);
		Click();
	}

	static void Click()
	{
		// The button is held for one frame and released on the next.
		Input.SetMouseButton(0, true);
		Levels.Frames(1);
		Input.SetMouseButton(0, false);
		Levels.Frames(1);
	}

	[Fact]
	public void AFlagSetsTheLanguageThatTheNextStartAndTheTextsFollow()
	{
		Levels.NewSession();
		Start(false);
		// Slot 1 holds level 1, finished in 3725 seconds (1 h 2 min 5 s) with 10 pickups.
		SaveHandler.instance.SaveGame(1, 3725, 10, new int[0]);
		Menu m = LoadMenu();

		// The top-right GUI point opens the flags. While they show, the test expects the GUI
		// camera to be off.
		ClickGUI(Screen.width - 100, 40);
		Assert.True(m.languages.showing);
		Assert.False(m.content.guiCam.enabled);
		// The first click on the last flag leaves the language at 0. Only the second click, 30
		// frames later, sets it.
		ClickOn(m, m.glows[7]);
		Assert.Equal(0, SettingsHandler.GET_LANGUAGE());
		Levels.Frames(30);
		ClickOn(m, m.glows[7]);

		Assert.Equal(5, SettingsHandler.GET_LANGUAGE());
		// The language is stored in PlayerPrefs as the string "5".
		Assert.Equal("5", PlayerPrefs.GetString("language"));
		Assert.True(m.content.guiCam.enabled && m.languages.langButton.active && m.content.logo.active);
		Assert.False(m.glows[0].active);

		// This restart keeps the save file, so the stored language must come back when the menu
		// loads.
		Start(true);
		m = LoadMenu();
		Assert.Equal(5, SettingsHandler.instance.LANGUAGE);
		Assert.Equal("Kies een opslagplaats", m.profiles.title.changeText.text);
		// The top-left GUI point opens the slot screen. The slot texts then follow the restored
		// language.
		ClickGUI(100, 40);
		Assert.Equal("2% Voortgang - 1u 02min", m.slotTexts[0].changeText.text);
		Assert.Equal("Leeg", m.slotTexts[1].changeText.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheSlotScreenOpensChoosesDeletesThroughThePromptAndGoesBack()
	{
		Levels.NewSession();
		Start(false);
		SaveHandler.instance.SaveGame(1, 3725, 10, new int[0]);
		Menu m = LoadMenu();

		ClickGUI(100, 40);
		Assert.True(m.profiles.isShowing);
		Assert.Equal(MenuContent.MenuStates.PROFILES, m.content.menuState);
		// 3725 seconds is shown as 1 h 02 m. Slot 2 has no data, so it reads Empty and, as checked
		// next, has no delete button.
		Assert.Equal("2% Progress - 1h 02m", m.slotTexts[0].changeText.text);
		Assert.Equal("Empty", m.slotTexts[1].changeText.text);
		Assert.True(m.deletes[0].gameObject.active);
		Assert.False(m.deletes[1].gameObject.active);
		Levels.Until(() => !m.profiles.isLocked);
		// The first slot icon is active because the active save slot is 1.
		Assert.True(m.slots[0].isActive);

		// Clicking array index 1 makes save slot 2 active. The screen then closes back to the main
		// menu.
		ClickOn(m, m.slots[1].gameObject);
		Assert.Equal(2, SaveHandler.instance.activeSlot);
		Assert.False(m.slots[0].isActive);
		Levels.Until(() => !m.profiles.isShowing && !m.profiles.isLocked);
		Assert.Equal(MenuContent.MenuStates.MAIN_MENU, m.content.menuState);
		ClickGUI(100, 40);
		Assert.True(m.profiles.isShowing);
		Levels.Until(() => !m.profiles.isLocked);
		ClickOn(m, m.deletes[0].gameObject);
		Levels.Until(() => m.content.menuState == MenuContent.MenuStates.DELETE_PROMT && !m.profiles.isLocked);
		Assert.Equal("Delete?", m.profiles.title.changeText.text);
		// Yes sits left of the centre and No sits right of it, both 60 pixels below the middle in
		// GUI coordinates.
		ClickGUI(Screen.width / 2 - 100, Screen.height / 2 + 60);
		Assert.True(SaveHandler.instance.IsSlotEmpty(1));
		Assert.Equal("Empty", m.slotTexts[0].changeText.text);
		Levels.Until(() => m.content.menuState == MenuContent.MenuStates.PROFILES);
		Assert.False(m.profiles.isDeletePromtShowing);
		Assert.Equal("Choose save slot", m.profiles.title.changeText.text);

		Levels.Until(() => !m.profiles.isLocked);
		// The bottom-left GUI point is the back button.
		ClickGUI(100, Screen.height - 40);
		Levels.Until(() => !m.profiles.isLocked);
		Assert.False(m.profiles.isShowing);
		Assert.Equal(MenuContent.MenuStates.MAIN_MENU, m.content.menuState);
		ClickGUI(100, 40);
		Assert.True(m.profiles.isShowing);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WithNoActiveSlotBackIsRefusedAndNoInThePromptKeepsTheSlot()
	{
		Levels.NewSession();
		Start(false);
		SaveHandler.instance.SaveGame(1, 100, 0, new int[0]);
		SaveHandler.instance.activeSlot = 2;
		SaveHandler.instance.SaveGame(1, 200, 0, new int[0]);
		// Slot 2 was active when it was saved, but after the restart the test expects no active
		// slot (0).
		Start(true);
		Assert.Equal(0, SaveHandler.instance.activeSlot);
		Menu m = LoadMenu();

		ClickGUI(100, 40);
		Levels.Until(() => !m.profiles.isLocked);
		ClickOn(m, m.deletes[0].gameObject);
		Levels.Until(() => m.content.menuState == MenuContent.MenuStates.DELETE_PROMT && !m.profiles.isLocked);
		// No keeps the slot, so slot 1 must still be full.
		ClickGUI(Screen.width / 2 + 100, Screen.height / 2 + 60);
		Levels.Until(() => m.content.menuState == MenuContent.MenuStates.PROFILES && !m.profiles.isLocked);
		Assert.False(SaveHandler.instance.IsSlotEmpty(1));

		// With no active slot, back is refused, and the screen is still showing two seconds later.
		ClickGUI(100, Screen.height - 40);
		Levels.Seconds(2);
		Assert.True(m.profiles.isShowing);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheWorldsTurnToTheNextSlotsAndBack()
	{
		Levels.NewSession();
		Start(false);
		Menu m = LoadMenu();
		// Records where each world started, so the test can tell the places apart after the turn.
		Vector3[] slots = { m.worlds[0].transform.position, m.worlds[1].transform.position, m.worlds[2].transform.position };

		// A click at the right edge turns to the next world. Thirty frames later world 2 is
		// expected to be mid-move.
		ClickGUI(Screen.width - 50, Screen.height / 2);
		Levels.Frames(30);
		Assert.NotEqual(slots[1], m.worlds[1].transform.position);
		Levels.Until(() => !m.chooser.showNext);
		Assert.Equal(1, m.chooser.curActive);
		// After the turn each world has taken the place of the one before it: world 2 is in world
		// 1's spot, world 3 in world 2's, and world 1 in world 3's.
		Assert.Equal(slots[0], m.worlds[1].transform.position);
		Assert.Equal(slots[1], m.worlds[2].transform.position);
		Assert.Equal(slots[2], m.worlds[0].transform.position);
		Assert.Same(m.worlds[1].transform, m.chooser.goBackTweens[0].target);

		Levels.Frames(1);
		// A click at the left edge turns back, so every world returns to where it started.
		ClickGUI(50, Screen.height / 2);
		Levels.Until(() => !m.chooser.showPrev);
		Assert.Equal(0, m.chooser.curActive);
		for (int i = 0; i < 3; i++)
			Assert.Equal(slots[i], m.worlds[i].transform.position);
		Assert.Same(m.worlds[0].transform, m.chooser.goBackTweens[0].target);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AClickOnAWorldStartsItsFirstLevelOnlyOnceItIsOpen()
	{
		Levels.NewSession();
		Start(false);
		for (int level = 1; level <= 4; level++)
			SaveHandler.instance.SaveGame(level, 100, 0, new int[0]);
		Menu m = LoadMenu();

		// With levels 1 to 4 done, a click on world 2 loads nothing. Sixty frames later the menu
		// (index 1) is still loaded.
		ClickOn(m, m.worlds[1]);
		Levels.Frames(60);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, LoadHandler.instance.levelToLoad);

		SaveHandler.instance.SaveGame(5, 100, 0, new int[0]);
		ClickOn(m, m.worlds[1]);
		// After level 5 is saved, the same click reaches the loader, build index 17. The loader is
		// asked for 7, the build index of level6 under LoadMenu's order.
		Levels.Until(() => Application.loadedLevel == 17);
		Assert.Equal(7, LoadHandler.instance.levelToLoad);
		Assert.Empty(Engine.errors);
	}
}
