/*
 * Tests the unlock thresholds by saving levels one at a time with chosen pickups, secrets and
 * times, and tests the cheat code typed in a running level.
 */
using UnityEngine;
using Xunit;

public class UnlockRulesTests
{
	// Saves a level with the given pickups and that many new secrets, as a speed run or not.
	static UnlockChecker Save(SaveHandler save, int level, int pickups, int secrets, bool fast)
	{
		// Secret ids are level × 100 + 1 onward, so levels never share ids; for level 2 with 3
		// secrets they are 201, 202 and 203.
		int[] ids = new int[secrets];
		for (int i = 0; i < secrets; i++)
			ids[i] = level * 100 + i + 1;
		// A slow run is saved one second above the level's fast time.
		save.SaveGame(level, Consts.fastTimeOnLevels[level - 1] + (fast ? 0 : 1), pickups, ids);
		UnlockChecker unlocks = new UnlockChecker();
		unlocks.Check(save);
		return unlocks;
	}

	[Fact]
	public void EachUnlockOpensAtItsThresholdAndNotBelow()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		Save(save, 1, 100, 30, true);
		Save(save, 2, 40, 9, true);
		Save(save, 3, 9, 0, true);
		// After levels 1–4 the totals are 149 pickups and 39 secrets, all fast, and nothing opens.
		UnlockChecker u = Save(save, 4, 0, 0, true);
		Assert.False(u.pirateWorldUnlocked || u.speedModeUnlocked || u.playgroundUnlocked || u.supermaxUnlocked);

		// Level 5 raises the totals to 150 pickups and 40 secrets, and all four unlocks open at
		// once.
		u = Save(save, 5, 1, 1, true);
		Assert.True(u.pirateWorldUnlocked && u.speedModeUnlocked && u.playgroundUnlocked && u.supermaxUnlocked);

		// Levels 1–5 and 9 give 399 pickups; one more from level 10 makes 400, and both unlocks
		// open.
		u = Save(save, 9, 249, 0, false);
		Assert.False(u.robotWorldUnlocked || u.fullMarkerUnlocked);
		u = Save(save, 10, 1, 0, false);
		Assert.True(u.robotWorldUnlocked && u.fullMarkerUnlocked);

		// Music stays closed with level 14 saved and opens once level 15 is saved.
		Assert.False(Save(save, 14, 0, 0, false).musicUnlocked);
		Assert.True(Save(save, 15, 0, 0, false).musicUnlocked);
	}

	[Fact]
	public void OnlyTheWholeCodeCountsEvenSpreadOverFramesAndItNeverWearsOff()
	{
		Levels.NewSession();
		Levels.StartSave();
		Levels.Game game = new Levels.Game();
		game.Begin();

		// "inkwall" is a near miss, and the 25 x's come before "inkwe" so that the near miss is
		// further back in the input.
		Input.Type("inkwall");
		Levels.Frames(1);
		Input.Type(new string('x', 25) + "inkwe");
		Levels.Frames(1);
		Assert.False(SettingsHandler.IsCheatCodeEntered());

		// "ll" in the next frame completes "inkwell" across two frames.
		Input.Type("ll");
		Levels.Frames(1);
		Assert.True(SettingsHandler.IsCheatCodeEntered());
		Input.Type(CheatCodeChecker.fullInkCheatCode);
		Levels.Frames(1);

		UnlockChecker unlocks = new UnlockChecker();
		unlocks.Check(SaveHandler.instance);
		// The code opens the modes only: the worlds and the music still follow the save.
		Assert.False(unlocks.pirateWorldUnlocked || unlocks.robotWorldUnlocked || unlocks.musicUnlocked);
		Assert.Empty(Engine.errors);
	}
}
