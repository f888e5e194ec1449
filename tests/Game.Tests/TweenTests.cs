/*
 * Runs the position, rotation, scale and alpha tweens, the ValueTween, delayed calls, the progress
 * bar and the HUD counter, with frames and seconds stepped by Levels. The first test sets the time
 * scale to 0, so everything there must advance on real time. Completion messages go to a Receiver
 * that counts its Done calls.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
	class Receiver : MonoBehaviour
	{
		public int calls;

		void Done()
		{
			calls++;
		}
	}

	/// <summary>
	/// Sets the shared tween fields by reflection, because the tween types are separate classes:
	/// duration 30, and a "Done" message sent to the receiver on completion.
	/// </summary>
	static T Tween<T>(string name, Receiver receiver) where T : MonoBehaviour
	{
		T tween = Levels.Add<T>(name, Vector3.zero);
		typeof(T).GetField("duration").SetValue(tween, 30f);
		typeof(T).GetField("messageTarget").SetValue(tween, receiver.gameObject);
		typeof(T).GetField("message").SetValue(tween, "Done");
		typeof(T).GetField("sendMessageOnComplete").SetValue(tween, true);
		return tween;
	}

	[Fact]
	public void TweensAndDelayedCallsRunOnRealTimeWhileFrozen()
	{
		Levels.NewSession();
		Receiver done = null, gone = null;
		PositionTween mover = null, swing = null;
		RotationTween turner = null;
		ScaleTween grower = null;
		AlphaTween fader = null;
		Levels.Load(() =>
		{
			new GameObject("Tools", typeof(Tools));
			done = Levels.Add<Receiver>("Done", Vector3.zero);
			gone = Levels.Add<Receiver>("Gone", Vector3.zero);
			mover = Tween<PositionTween>("Mover", done);
			mover.transform.position = new Vector3(1, 0, 0);
			mover.targetPos = new Vector3(10, 5, 0);
			mover.targetPosInRelationToStartPos = true;
			mover.tween = PositionTween.TweenMethod.STRONG_OUT;
			swing = Tween<PositionTween>("Swing", done);
			swing.targetPos = new Vector3(4, 0, 0);
			swing.duration = 10;
			swing.yoyo = true;
			turner = Tween<RotationTween>("Turner", done);
			turner.playOnStart = true;
			turner.targetRot = 90;
			turner.rotationAxis = Vector3.forward;
			turner.tween = RotationTween.TweenMethod.STRONG_OUT;
			turner.yoyo = true;
			grower = Tween<ScaleTween>("Grower", done);
			grower.startScale = Vector3.one;
			grower.targetScale = new Vector3(2, 3, 1);
			grower.easeBounceOut = false;
			fader = Tween<AlphaTween>("Fader", done);
			fader.gameObject.AddComponent(typeof(MeshRenderer));
			fader.startAlpha = 1;
			Time.timeScale = 0;
		});
		fader.StartTween();
		// Five tween completions plus this delayed call make the six Done calls expected later.
		Tools.Invoke("Done", 1, done.gameObject);
		Tools.Invoke("Done", 0.1f, gone.gameObject);
		// The target is deactivated before its 0.1 s delay ends, so its call is expected never to
		// arrive.
		gone.gameObject.active = false;
		ValueTween.Instance.startTween(2, 12, 2);
		Levels.Frames(30);
		Assert.Equal(0, done.calls);
		// From 2 toward 12 over 2, a value of 4.5 is a quarter of the way after 30 frames.
		Assert.Equal(4.5f, ValueTween.Instance.getValue(), 1);

		Levels.Frames(60);
		// The target is relative to the start (1, 0, 0), so the end point is (1, 0, 0) + (10, 5,
		// 0) = (11, 5, 0).
		Assert.True(Vector3.Distance(new Vector3(11, 5, 0), mover.transform.position) < 0.01f);
		Assert.Equal(90, turner.transform.rotation.eulerAngles.z, 1);
		Assert.True(Vector3.Distance(new Vector3(2, 3, 1), grower.transform.localScale) < 0.01f);
		Assert.Equal(0, fader.renderer.material.color.a);
		Assert.Equal(6, done.calls);
		Assert.Equal(0, gone.calls);
		// Each DelayedCall object is gone once it has fired or been dropped.
		Assert.Empty(Object.FindObjectsOfType(typeof(DelayedCall)));
		// Played again, the yoyo tween heads back to where it started.
		Assert.True(Vector3.Distance(new Vector3(4, 0, 0), swing.transform.position) < 0.01f);
		swing.StartTween();
		// The second play lasts 10, the swing's own duration, and one second is enough to bring it
		// back to the origin.
		Levels.Seconds(1);
		Assert.Equal(12, ValueTween.Instance.getValue());
		Assert.True(swing.transform.position.magnitude < 0.01f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheProgressbarFadesInFillsAndFadesOutTwoSecondsLater()
	{
		Levels.NewSession();
		Progressbar bar = null;
		Levels.Load(() =>
		{
			new GameObject("Tools", typeof(Tools));
			bar = Levels.Add<Progressbar>("Progress", Vector3.zero);
			bar.gameObject.AddComponent(typeof(MeshRenderer));
			foreach (string part in new[] { "Fill", "Frame" })
				new GameObject(part, typeof(MeshRenderer)).transform.parent = bar.transform;
		});
		Levels.Frames(1);
		// Fill was parented first, so it is child 0.
		Transform fill = bar.transform.GetChild(0);
		Assert.Equal(0, fill.renderer.material.color.a);

		bar.FadeIn();
		bar.Fill(0.2f, 0.7f);
		Levels.Frames(30);
		Assert.Equal(1, fill.renderer.material.color.a, 3);
		Levels.Frames(30);
		Assert.Equal(0.7f, fill.localScale.x, 3);
		// With a fill of 0.7, x = 4.8 + 9.6 × 0.7 = 11.52.
		Assert.Equal(4.8f + 9.6f * 0.7f, fill.localPosition.x, 3);
		// The bar is expected to fade out about two seconds after filling.
		Levels.Seconds(2.5f);
		Assert.Equal(0, bar.renderer.material.color.a, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheHudCountsPickupsUpOneStepAtATime()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game(() =>
		{
			// Four pickups in the level make the HUD total 4.
			for (int i = 0; i < 4; i++)
				Levels.Add<InkPowerUp>("Pickup", new Vector3(10 * i, 20, 0));
		});
		game.Begin();
		Hud hud = game.handler.score.hud;

		game.pen.AdjustScore(3);
		// The three points show up one at a time: one after 0.15 s and all three after 0.45 s.
		Levels.Seconds(0.15f);
		Assert.Equal("1/4", hud.text);
		Levels.Seconds(0.3f);
		Assert.Equal("3/4", hud.text);
		// 3 of 4 pickups gives a bulb light of 0.75.
		Assert.Equal(0.75f, hud.lightInBulp, 3);
		Assert.Empty(Object.FindObjectsOfType(typeof(TweenScore)));
		Assert.Empty(Engine.errors);
	}
}
