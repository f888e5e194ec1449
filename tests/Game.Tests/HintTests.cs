/*
 * Checks the hint flags on Hints.instance. Zone triggers set and clear the jump, draw and pause
 * flags only for Max's collider. The delete hint follows the mouse over a drawing, and GoboHint's
 * bubble shows and then hides after hideAfterSecs. Zone builds a HintTrigger with a trigger box at
 * height 3. Send delivers a trigger message and advances one frame so its effect can be read.
 */
using UnityEngine;
using Xunit;

public class HintTests
{
	static HintTrigger Zone(HintTrigger.ButtonHint hint, float x)
	{
		// The zone is named after the enum value, for example "JUMP Hint".
		HintTrigger zone = Levels.Add<HintTrigger>(hint + " Hint", new Vector3(x, 3, 0));
		((BoxCollider)zone.gameObject.AddComponent(typeof(BoxCollider))).isTrigger = true;
		zone.hint = hint;
		return zone;
	}

	static void Send(Component zone, string message, Collider other)
	{
		// DontRequireReceiver keeps Unity from logging an error when no component handles the
		// message, which would otherwise fail the Engine.errors checks.
		zone.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		Levels.Frames(1);
	}

	[Fact]
	public void HintZonesShowTheirHintWhileMaxIsInside()
	{
		Levels.NewSession();
		HintTrigger jump = null, draw = null, pause = null;
		Levels.Game game = new Levels.Game(() =>
		{
			jump = Zone(HintTrigger.ButtonHint.JUMP, 10);
			draw = Zone(HintTrigger.ButtonHint.DRAW, 20);
			pause = Zone(HintTrigger.ButtonHint.PAUSE, 30);
		});
		Hints hints = Hints.instance;
		Levels.Frames(10);
		// During the start, before Begin, the pause hint is shown; Begin clears it.
		Assert.True(hints.showPauseHint);
		game.Begin();
		Assert.False(hints.showPauseHint);
		Collider max = game.max.collider;

		// Something else passing through shows nothing.
		Send(jump, "OnTriggerEnter", Levels.Box("Crate", new Vector3(10, 3, 0), Vector3.one));
		Assert.False(hints.showJumpHint);

		Send(draw, "OnTriggerEnter", max);
		Assert.True(hints.showDrawHint);
		Send(jump, "OnTriggerEnter", max);
		Assert.True(hints.showJumpHint);
		// Leaving one of two overlapping zones clears the flags, and the other shows its hint again.
		Send(jump, "OnTriggerExit", max);
		Assert.False(hints.showJumpHint);
		Assert.True(hints.showDrawHint);
		Send(draw, "OnTriggerExit", max);
		Assert.False(hints.showDrawHint);

		Send(pause, "OnTriggerEnter", max);
		Assert.True(hints.showPauseHint);
		Send(pause, "OnTriggerExit", max);
		Assert.False(hints.showPauseHint || hints.showJumpHint || hints.showDrawHint);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheDeleteHintShowsOverADrawingAndGoboHintHidesAfterItsTime()
	{
		Levels.NewSession();
		GoboHint gobo = null;
		GameObject bubble = null;
		Levels.Game game = new Levels.Game(() =>
		{
			gobo = Levels.Add<GoboHint>("Gobo Hint", new Vector3(40, 3, 0));
			gobo.hideAfterSecs = 2;
			bubble = new GameObject("Bubble", typeof(MeshRenderer));
			bubble.transform.parent = gobo.transform;
		});
		game.Begin();
		Assert.False(bubble.active);
		Levels.Stroke(0, new Vector3(-30, 30, 0), new Vector3(-20, 30, 0), new Vector3(-10, 30, 0));

		// With the mouse over the middle of the stroke the delete hint shows, and moving 20 units
		// above it clears the hint.
		Levels.MouseTo(new Vector3(-20, 30, 0));
		Levels.Frames(1);
		Assert.True(Hints.instance.showDeleteHint);
		Levels.MouseTo(new Vector3(-20, 50, 0));
		Levels.Frames(1);
		Assert.False(Hints.instance.showDeleteHint);

		gobo.SendMessage("ShowHint");
		// With hideAfterSecs 2, the bubble is still shown at 1.9 s and hidden by 2.1 s.
		Levels.Seconds(1.9f);
		Assert.True(bubble.active);
		Levels.Seconds(0.2f);
		Assert.False(bubble.active);
		Assert.Empty(Engine.errors);
	}
}
