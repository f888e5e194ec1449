/*
 * Saves levels with their full results and checks which worlds and modes the totals open, then
 * shows that the full-ink cheat code opens every mode on a fresh save.
 */
using UnityEngine;
using Xunit;

public class UnlockTests
{
	static void SaveLevel(SaveHandler save, int level)
	{
		// Every secret, the fast time and all pickups are saved, so each saved level counts its
		// highest result.
		int[] secrets = new int[Consts.secretsOnLevels[level - 1]];
		for (int i = 0; i < secrets.Length; i++)
			secrets[i] = i + 1;
		save.SaveGame(level, Consts.fastTimeOnLevels[level - 1], Consts.pickUpsOnLevels[level - 1], secrets);
	}

	[Fact]
	public void TheSavesTotalsOpenWorldsAndModes()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		UnlockChecker unlocks = new UnlockChecker();

		for (int level = 1; level <= 5; level++)
			SaveLevel(save, level);
		unlocks.Check(save);
		Assert.True(unlocks.pirateWorldUnlocked);
		Assert.False(unlocks.robotWorldUnlocked);
		Assert.False(unlocks.musicUnlocked);
		Assert.True(unlocks.speedModeUnlocked);
		Assert.False(unlocks.playgroundUnlocked);

		// Saving all fifteen levels opens everything.
		for (int level = 6; level <= 15; level++)
			SaveLevel(save, level);
		unlocks.Check(save);
		Assert.True(unlocks.robotWorldUnlocked);
		Assert.True(unlocks.musicUnlocked);
		Assert.True(unlocks.playgroundUnlocked);
		Assert.True(unlocks.fullMarkerUnlocked);
		Assert.True(unlocks.supermaxUnlocked);
	}

	[Fact]
	public void ACheatCodeTypedInALevelOpensEveryMode()
	{
		Levels.NewSession();
		Levels.StartSave();
		Levels.Game game = new Levels.Game();
		game.Begin();
		UnlockChecker unlocks = new UnlockChecker();
		unlocks.Check(SaveHandler.instance);
		// A fresh save has supermax closed, so the open state later comes from the code.
		Assert.False(unlocks.supermaxUnlocked);

		Input.Type(CheatCodeChecker.fullInkCheatCode);
		Levels.Frames(1);

		unlocks.Check(SaveHandler.instance);
		Assert.True(SettingsHandler.Cheating());
		Assert.True(unlocks.playgroundUnlocked && unlocks.fullMarkerUnlocked && unlocks.supermaxUnlocked && unlocks.speedModeUnlocked);
	}
}
