/*
 * Drives the start scene through the fullscreen prompt and checks the screen mode it leaves, then
 * starts a second time on a save with two used slots. ClickChoice resets the session, loads scene
 * 0, shows the prompt and clicks one side of its button row, and each test reads Screen or the
 * SaveHandler afterwards. Every path must reach scene 1 without engine errors.
 */
using UnityEngine;
using Xunit;

public class StartupRulesTests
{
	// Runs the start scene, shows the fullscreen choice and clicks at x on its button row.
	static void ClickChoice(float x)
	{
		Levels.NewSession();
		Program.RegisterLevels();
		Application.LoadLevel(0);
		// Two frames pass before the prompt is shown, so the loaded scene has run its first
		// updates.
		Levels.Frames(2);
		((StartGame)Object.FindObjectOfType(typeof(StartGame))).ShowGoFullScreen();
		// Half the screen height puts the click on the button row, and x alone picks the button.
		Input.SetMousePosition(x, Screen.height * 0.5f);
		// The button is held for one frame and released in the next, so the press and the release
		// fall in different frames.
		Input.SetMouseButton(0, true);
		Levels.Frames(1);
		Input.SetMouseButton(0, false);
		Levels.Frames(1);
		Assert.Equal(1, Application.loadedLevel);
		// The time bound shows that the click moved on to scene 1 early; without a click,
		// StartupTests waits at least 14 seconds.
		Assert.True(Time.realtimeSinceStartup < 14);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PlayFullscreenTakesAModeOfTheDesktopsRatioNoWiderThan1500()
	{
		// x = 512 - 100 = 412, left of the centre of the 1024-wide window.
		ClickChoice(1024 * 0.5f - 100);

		// The desktop is 1920 x 1080; 1280 x 720 is the 16:9 mode no wider than 1500, 1920 x 1080 is too wide.
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void PlayWindowedKeepsTheWindow()
	{
		// x = 512 + 100 = 612, right of the centre.
		ClickChoice(1024 * 0.5f + 100);

		Assert.Equal(1024, Screen.width);
		Assert.Equal(768, Screen.height);
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void ASecondStartWithSeveralUsedSlotsLeavesTheChoiceToThePlayer()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		save.SaveGame(1, 100, 5, new int[0]);
		// Slot 1 and slot 3 now both hold a level.
		save.activeSlot = 3;
		save.SaveGame(2, 200, 6, new int[] { 1 });
		string file = PlayerPrefs.FilePath;
		// The reset clears the session, but restoring the PlayerPrefs path keeps the written save
		// for the next start.
		Engine.Reset();
		PlayerPrefs.FilePath = file;

		Program.RegisterLevels();
		Application.LoadLevel(0);
		Levels.Until(() => Application.loadedLevel == 1);

		save = SaveHandler.instance;
		// A first start picks slot 1, but here no slot is chosen.
		Assert.Equal(0, save.activeSlot);
		Assert.Equal(0, save.GetHighstCompletedLevel());
		Assert.Equal(new string[] { "2,100", "0,0", "5,200" }, save.GetSlotInfo());
		Assert.Empty(Engine.errors);
	}
}
