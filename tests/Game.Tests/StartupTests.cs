/*
 * Starts scene 0 with no input and expects the menu scene only after at least fourteen seconds,
 * with the empty save string written and all four handlers present.
 */
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void TheFirstSceneCreatesTheSaveAndLoadsTheMenuAfterTheIntro()
	{
		Levels.NewSession();
		Program.RegisterLevels();
		Application.LoadLevel(0);

		Levels.Until(() => Application.loadedLevel == 1);

		Assert.True(Time.realtimeSinceStartup >= 14);
		Assert.Equal(";;;END", PlayerPrefs.GetString("saveData"));
		Assert.True(MessageHandler.instance && SettingsHandler.instance && SaveHandler.instance && LoadHandler.instance);
		Assert.Equal(1, SaveHandler.instance.activeSlot);
		Assert.Empty(Engine.errors);
	}
}
