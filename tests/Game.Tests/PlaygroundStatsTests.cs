/*
 * Checks that PlaygroundStatsTracker keeps the best height, jump height, jump length, speeds and
 * hang time over two jumps, and that it follows the new Max after a death. Carry moves Max by
 * hand, two frames at each point, after a jump press.
 */
using UnityEngine;
using Xunit;

public class PlaygroundStatsTests
{
	// Plays the physics' part: Max is carried through the points, two frames at each.
	static void Carry(Max max, params Vector3[] points)
	{
		foreach (Vector3 p in points)
		{
			max.transform.position = p;
			Levels.Frames(2);
		}
	}

	[Fact]
	public void TheTrackerKeepsTheBestOfEveryJump()
	{
		Levels.NewSession();
		PlaygroundStatsTracker stats = null;
		Levels.Game game = new Levels.Game(() => stats = Levels.Add<PlaygroundStatsTracker>("Stats", Vector3.zero));
		game.Begin();

		Input.SetAxis("Horizontal", 1);
		Input.SetButton("Jump", true);
		Levels.Frames(2);
		Input.SetButton("Jump", false);
		Input.SetAxis("Horizontal", 0);
		// The first jump rises from 3.5 to 9.5, a jump height of 6, and lands at x 10. The second
		// runs from x 10 to -6, a length of 16, which beats the first jump's 10.
		Carry(game.max, new Vector3(0, 3.5f, 0), new Vector3(4, 9.5f, 0), new Vector3(8, 6, 0), new Vector3(10, 3, 0));
		Carry(game.max, new Vector3(10, 3.5f, 0), new Vector3(-5, 4.5f, 0), new Vector3(-6, 3, 0));

		Assert.Equal(9.5f, stats.maxHeight);
		Assert.Equal(6, stats.highestJump);
		Assert.Equal(16, stats.longestJump);
		Assert.Equal(game.max.jumpSpeed, stats.maxVerticalSpeed);
		Assert.Equal(game.max.runSpeed, stats.maxHorizontalSpeed);
		Assert.InRange(stats.maxHangtime, 0.09f, 0.11f);

		// After a death the new Max is the one tracked.
		game.max.SendMessage("OnDeath");
		Levels.Until(() => game.handler.max != game.max.gameObject && !game.handler.lockControls && !game.handler.freezeMode);
		Input.SetButton("Jump", true);
		Levels.Frames(2);
		Input.SetButton("Jump", false);
		Carry(game.handler.maxScript, new Vector3(0, 3.5f, 0), new Vector3(0, 20, 0), new Vector3(0, 3, 0));
		Assert.Equal(20, stats.maxHeight);
		// The new Max rises from 3.5 to 20, so the highest jump becomes 16.5.
		Assert.Equal(16.5f, stats.highestJump);
		Assert.Empty(Engine.errors);
	}
}
