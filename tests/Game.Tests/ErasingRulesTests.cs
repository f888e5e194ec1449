using UnityEngine;
using Xunit;

public class ErasingRulesTests
{
	static void Erase(Vector3 at)
	{
		Levels.Stroke(1, at);
		Levels.Seconds(1.5f);
	}

	// Holds the right button and moves it between x -5 and 5 over a free part of the screen,
	// holding each side for the given frames.
	static void Scrub(int frames)
	{
		Levels.MouseTo(new Vector3(0, 50, 0));
		Levels.Frames(1);
		Input.SetMouseButton(1, true);
		Levels.Frames(frames);
		foreach (float x in new float[] { 5, -5, 5, -5 })
		{
			Levels.MouseTo(new Vector3(x, 50, 0));
			Levels.Frames(frames);
		}
		Input.SetMouseButton(1, false);
		Levels.Frames(2);
	}

	[Fact]
	public void ErasingAnEndPartKeepsTheRestTogetherAndErasingTheJoiningPartSplitsIt()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		game.Begin();
		// A long bar and three short strokes across it at x -15, 0 and 15: one merged drawing.
		Levels.Stroke(0, new Vector3(-25, 28, 0), new Vector3(25, 31, 0));
		foreach (float x in new float[] { -15, 0, 15 })
			Levels.Stroke(0, new Vector3(x - 1, 36, 0), new Vector3(x + 1, 24, 0));
		Drawing all = Assert.Single(Levels.Drawings());
		Assert.Equal(4, all.GetComponentsInChildren(typeof(DrawingPart)).Length);
		float cross = new Vector3(2, 12, 0).magnitude;

		Erase(new Vector3(14.333f, 34, 0));
		Drawing rest = Assert.Single(Levels.Drawings());
		Assert.Equal(3, rest.GetComponentsInChildren(typeof(DrawingPart)).Length);
		Assert.Equal(game.pen.inkUsed, rest.inkAmount, 3);

		Erase(new Vector3(-7.5f, 29.05f, 0));
		Drawing[] split = Levels.Drawings();
		Assert.Equal(2, split.Length);
		Assert.All(split, d =>
		{
			Assert.Single(d.GetComponentsInChildren(typeof(DrawingPart)));
			Assert.Equal(cross, d.inkAmount, 3);
			Assert.Equal(cross * 6, d.rigidbody.mass, 2);
		});
		Assert.Equal(2 * cross, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ErasingABranchMergedByTouchingKeepsTheBarAndItsInk()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		game.Begin();
		// A bar, then a stroke that starts on its ink off its middle line and goes up: one drawing
		// of two parts.
		Levels.Stroke(0, new Vector3(-20, 30, 0), new Vector3(0, 30, 0), new Vector3(20, 30, 0));
		Levels.Stroke(0, new Vector3(-5, 30.4f, 0), new Vector3(-3, 36, 0), new Vector3(-5, 42, 0));
		Drawing both = Assert.Single(Levels.Drawings());
		Assert.Equal(2, both.GetComponentsInChildren(typeof(DrawingPart)).Length);

		Erase(new Vector3(-4, 39, 0));
		Drawing bar = Assert.Single(Levels.Drawings());
		Assert.Equal(40, bar.inkAmount, 3);
		Assert.Equal(40, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FourQuickScrubsWipeEveryDrawingAndSlowOnesDoNot()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		game.Begin();
		Levels.Stroke(0, new Vector3(-30, 28, 0), new Vector3(-10, 30, 0));
		Levels.Stroke(0, new Vector3(10, 28, 0), new Vector3(30, 30, 0));

		Scrub(45);
		Levels.Seconds(2.5f);
		Assert.Equal(2, Levels.Drawings().Length);

		Scrub(4);
		Levels.Seconds(1.5f);
		Assert.Empty(Levels.Drawings());
		Assert.Equal(0, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}
}
