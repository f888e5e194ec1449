/*
 * Checks SaveHandler's rules across a restart over the same save file: a slower replay of a level,
 * a fully completed game, and deleting one of two slots.
 */
using UnityEngine;
using Xunit;

public class SaveRulesTests
{
	[Fact]
	public void ASlowerReplayKeepsTheBestTimeAndMedalButRaisesPickupsAndAddsSecrets()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		save.SaveGame(3, 80, 5, new int[0]);
		// The slower run keeps best time 80 and the speed run, raises pickups to 9 and adds secret
		// 4. Total time is 280 s over both runs, shown as 0h 04m.
		save.SaveGame(3, 200, 9, new int[] { 4 });

		save = Levels.Restart();
		LevelData level = save.GetLevelData(3);
		Assert.Equal(80, level.bestTime);
		Assert.True(level.speedRun);
		Assert.Equal(9, level.pickups);
		Assert.Equal(new int[] { 4 }, level.secretsArr);
		Assert.Equal("0h 04m", save.GetTotalTime());
	}

	[Fact]
	public void EverythingDoneIsAHundredPercent()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		for (int level = 1; level <= 15; level++)
		{
			int[] secrets = new int[Consts.secretsOnLevels[level - 1]];
			for (int i = 0; i < secrets.Length; i++)
				secrets[i] = i + 1;
			save.SaveGame(level, Consts.fastTimeOnLevels[level - 1], Consts.pickUpsOnLevels[level - 1], secrets);
		}

		save = Levels.Restart();
		Assert.Equal(100, save.GetTotalPercentage());
		Assert.Equal(save.GetTotalMaxSecrets(), save.GetTotalSecrets());
		Assert.Equal(15, save.GetTotalSpeedRuns());
	}

	[Fact]
	public void DeletingOneSlotKeepsTheOtherWhichIsActiveAtTheNextStart()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		// Slot 1 is active by default, and slot 2 is made active before the second save.
		save.SaveGame(1, 100, 5, new int[0]);
		save.activeSlot = 2;
		save.SaveGame(4, 300, 12, new int[] { 2 });

		save.DeleteSlot(1);
		save = Levels.Restart();

		Assert.True(save.IsSlotEmpty(1));
		Assert.Equal(2, save.activeSlot);
		Assert.Equal(12, save.GetTotalPickups());
		Assert.Equal(4, save.GetHighstCompletedLevel());
		// The deleted slot's info reads 0 percent and 0 seconds.
		Assert.Equal("0,0", save.GetSlotInfo()[0]);
	}
}
