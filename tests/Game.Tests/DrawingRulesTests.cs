/*
 * Checks the rules that shape a stroke into a drawing: the pen's ink limit, obstacles, the minimum
 * length and merging with a drawing the stroke crosses. Strokes come from Levels.Stroke, or from
 * Hold, which leaves the button down. Each drawing is measured by the union of its CapsuleCollider
 * segment bounds and by its ink.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrawingRulesTests
{
	/// <summary>
	/// Reads segments[0] first, so the drawing must have at least one segment.
	/// </summary>
	static Bounds Extent(Drawing drawing)
	{
		Component[] segments = drawing.GetComponentsInChildren(typeof(CapsuleCollider));
		Bounds all = ((Collider)segments[0]).bounds;
		foreach (Component s in segments)
			all.Encapsulate(((Collider)s).bounds);
		return all;
	}

	/// <summary>
	/// Moves to the first point and waits a frame before pressing, then visits each point with
	/// three frames each. It never releases, so a test can check the drawing while the button is
	/// still down.
	/// </summary>
	static void Hold(params Vector3[] points)
	{
		Levels.MouseTo(points[0]);
		Levels.Frames(1);
		Input.SetMouseButton(0, true);
		foreach (Vector3 p in points)
		{
			Levels.MouseTo(p);
			Levels.Frames(3);
		}
	}

	[Fact]
	public void RunningOutOfInkEndsTheStrokeWhereTheInkEndsAndAnEmptyPenDrawsNoMore()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		game.Begin();

		Hold(new Vector3(-40, 40, 0), new Vector3(0, 40, 0), new Vector3(40, 40, 0), new Vector3(40, 10, 0));

		// Ended while the button is still held: 40 + 40 + the last 20 units down to y 20.
		Drawing drawing = Assert.Single(Levels.Drawings());
		Assert.NotEmpty(drawing.GetComponentsInChildren(typeof(CapsuleCollider)));
		// The pen's whole 100 units went into this one drawing.
		Assert.Equal(100, drawing.inkAmount, 3);
		Assert.InRange(Extent(drawing).min.y, 19, 21);
		Input.SetMouseButton(0, false);
		Levels.Frames(2);

		// With all 100 units used, this stroke adds no drawing and inkUsed stays at 100.
		Levels.Stroke(0, new Vector3(-40, 20, 0), new Vector3(-20, 20, 0));
		Assert.Single(Levels.Drawings());
		Assert.Equal(100, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnObstacleStopsTheStrokeBeforeItAndAStrokeStartsOnlyOffIt()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game(() => Levels.Box("Wall", new Vector3(0, 30, 0), new Vector3(4, 40, 20)));
		game.Begin();

		// The wall spans x -2 to 2. The stroke stops short of it after 20 units of ink, and
		// everything it drew lies left of -2.
		Levels.Stroke(0, new Vector3(-30, 30, 0), new Vector3(-10, 30, 0), new Vector3(10, 30, 0), new Vector3(30, 30, 0));
		Drawing stopped = Assert.Single(Levels.Drawings());
		Assert.Equal(20, stopped.inkAmount, 3);
		Assert.True(Extent(stopped).max.x < -2);

		// Pressed inside the wall: the stroke begins where the pen leaves it, at x 10.
		Levels.Stroke(0, new Vector3(0, 40, 0), new Vector3(10, 40, 0), new Vector3(30, 40, 0));
		Drawing started = Assert.Single(Levels.Drawings(), d => d != stopped);
		Assert.Equal(20, started.inkAmount, 3);
		Assert.True(Extent(started).min.x > 2);
		// The two strokes of 20 units each make 40.
		Assert.Equal(40, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AStrokeCutShortOfTheMinimumIsDroppedAndItsInkGivenBack()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		game.Begin();
		Levels.Stroke(0, new Vector3(-40, 30, 0), new Vector3(0, 30, 0), new Vector3(40, 30, 0), new Vector3(40, 13, 0));
		// This leaves 3 of the pen's 100 units.
		Assert.Equal(97, game.pen.inkUsed, 3);

		// 10 units asked, 3 left: the stroke gets 3, less than the 6 a drawing needs.
		Levels.Stroke(0, new Vector3(-40, 50, 0), new Vector3(-30, 50, 0));

		// The short stroke leaves no drawing, and inkUsed is back at 97, so its 3 units were
		// returned.
		Assert.Single(Levels.Drawings());
		Assert.Equal(97, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AStrokeAcrossADrawingMergesWithItAndOneBesideItDoesNot()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		game.Begin();
		Levels.Stroke(0, new Vector3(-20, 28, 0), new Vector3(20, 31, 0));
		Levels.Stroke(0, new Vector3(-20, 15, 0), new Vector3(0, 16, 0));
		// The lower stroke near y 15 is told apart by its extent topping out below y 20.
		Drawing beside = Levels.Drawings().Single(d => Extent(d).max.y < 20);
		float besideInk = beside.inkAmount;

		// Runs from y 40 down to y 22, across the upper stroke near y 30 but above the lower one.
		Levels.Stroke(0, new Vector3(-1, 40, 0), new Vector3(1, 22, 0));

		Drawing[] drawings = Levels.Drawings();
		Assert.Equal(2, drawings.Length);
		Assert.Contains(beside, drawings);
		Assert.Equal(besideInk, beside.inkAmount);
		Drawing merged = drawings.Single(d => d != beside);
		Assert.True(merged.isCombined);
		Assert.Equal(2, merged.GetComponentsInChildren(typeof(DrawingPart)).Length);
		Assert.Equal(game.pen.inkUsed - besideInk, merged.inkAmount, 3);
		// Mass is 6 per unit of ink, the same ratio as 20 ink giving 120 in DrawingTests.
		Assert.Equal(merged.inkAmount * 6, merged.rigidbody.mass, 2);
		Assert.Single(merged.GetComponentsInChildren(typeof(Rigidbody)));
		Assert.All(merged.GetComponentsInChildren(typeof(CapsuleCollider)), s => Assert.Equal(LayerMask.NameToLayer("DrawingColliders"), s.gameObject.layer));

		// Across a drawing collider that has no rigidbody, the stroke ends as a drawing of its own.
		Levels.Box("Bodiless", new Vector3(30, 30, 0), new Vector3(4, 4, 20)).gameObject.layer = LayerMask.NameToLayer("DrawingColliders");
		Levels.Stroke(0, new Vector3(30, 40, 0), new Vector3(30, 20, 0));
		// Three drawings: the merged one, the one beside it, and the stroke across Bodiless.
		Assert.Equal(3, Levels.Drawings().Length);
		Assert.Empty(Engine.errors);
	}
}
