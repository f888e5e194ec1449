/*
 * Checks the basic drawing cycle. A left-button stroke becomes a non-kinematic drawing on the
 * DrawingColliders layer whose ink cost and mass follow its length. A right-button press over the
 * drawing erases it and returns its ink.
 */
using UnityEngine;
using Xunit;

public class DrawingTests
{
	[Fact]
	public void MouseStrokeBecomesAPhysicalDrawingThatCostsItsLength()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		game.Begin();

		Levels.Stroke(0, new Vector3(-30, 30, 0), new Vector3(-20, 30, 0), new Vector3(-10, 30, 0));

		Drawing drawing = Assert.Single(Levels.Drawings());
		Assert.Equal(20, drawing.inkAmount, 3);
		Assert.Equal(20, game.pen.inkUsed, 3);
		Assert.False(drawing.rigidbody.isKinematic);
		// 20 units of ink at 6 mass per unit gives 120.
		Assert.Equal(120, drawing.rigidbody.mass, 3);
		Component[] segments = drawing.GetComponentsInChildren(typeof(CapsuleCollider));
		Assert.NotEmpty(segments);
		Assert.All(segments, s => Assert.Equal(LayerMask.NameToLayer("DrawingColliders"), s.gameObject.layer));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RightButtonOverADrawingErasesItAndGivesTheInkBack()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		game.Begin();
		Levels.Stroke(0, new Vector3(-30, 30, 0), new Vector3(-20, 30, 0), new Vector3(-10, 30, 0));

		Levels.Stroke(1, new Vector3(-20, 30, 0));
		// Erasing takes time, so the drawing is checked only after 1.5 seconds.
		Levels.Seconds(1.5f);

		Assert.Empty(Levels.Drawings());
		Assert.Equal(0, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}
}
