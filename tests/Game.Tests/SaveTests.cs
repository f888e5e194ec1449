/*
 * Checks how SaveHandler saves level results, merges them into one slot, reads them back after a
 * restart over the same save file, and deletes them. The fresh save string holds no slot data.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void LevelResultsAreSavedMergedAndReadBack()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		Assert.Equal(";;;END", PlayerPrefs.GetString("saveData"));
		Assert.True(save.IsSlotEmpty(1));

		save.SaveGame(1, 70, 10, new int[] { 1, 2 });
		// The replay keeps the best time, 50, and the most pickups, 10. It also merges the secrets
		// into 1, 2, 3.
		save.SaveGame(1, 50, 8, new int[] { 2, 3 });
		save.SaveGame(2, 300, 5, new int[0]);

		save = Levels.Restart();
		Assert.Equal(1, save.activeSlot);
		Assert.False(save.IsSlotEmpty(1));
		LevelData level1 = save.GetLevelData(1);
		Assert.Equal(50, level1.bestTime);
		Assert.Equal(10, level1.pickups);
		Assert.Equal(new int[] { 1, 2, 3 }, level1.secretsArr);
		Assert.True(level1.speedRun);
		Assert.False(save.GetLevelData(2).speedRun);
		Assert.Equal(15, save.GetTotalPickups());
		Assert.Equal(3, save.GetTotalSecrets());
		Assert.Equal(1, save.GetTotalSpeedRuns());
		Assert.Equal(2, save.GetHighstCompletedLevel());
		// 40 x 2/15 gives 5, 20 x 15/480 gives 0, 20 x 3/54 gives 1, 20 x 1/15 gives 1.
		Assert.Equal(7, save.GetTotalPercentage());
		// Slot 1 reports 7 percent and 420 seconds, which is 70 + 50 + 300.
		Assert.Equal(new string[] { "7,420", "0,0", "0,0" }, save.GetSlotInfo());
		Assert.Equal("0h 07m", save.GetTotalTime());

		save.DeleteSlot(1);
		save = Levels.Restart();
		Assert.True(save.IsSlotEmpty(1));
		Assert.Equal(0, save.GetTotalPickups());
	}
}
