/*
 * Follows a level's opening. During the start fade the game is frozen, controls are locked and the
 * pause hint shows. The music starts on the startFade channel between 1.8 s and 3.8 s, and play
 * waits in beginGamePauseMode until Pause is pressed. Probe records which handlers those channel
 * messages reach.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Listens on the level's channels, as a music script does, and notes what it hears.</summary>
class Probe : MonoBehaviour
{
	public List<string> heard = new List<string>();

	void Start()
	{
		// The test expects messages on these channels to arrive as calls to the Handle methods
		// below.
		Message.Instance.Listen("startFade", this);
		Message.Instance.Listen("maxDeath", this);
	}

	void HandleStartMusic()
	{
		heard.Add("HandleStartMusic");
	}

	void HandleBeginGame()
	{
		heard.Add("HandleBeginGame");
	}

	void HandleResumeGame()
	{
		heard.Add("HandleResumeGame");
	}

	void HandleMaxDeath()
	{
		heard.Add("HandleMaxDeath");
	}
}

public class LevelStartTests
{
	[Fact]
	public void TheStartFadeWaitsForPauseStartsTheMusicAndBeginsPlay()
	{
		Levels.NewSession();
		Probe probe = null;
		Levels.Game game = new Levels.Game(() => probe = Levels.Add<Probe>("Music", Vector3.zero));
		GameHandler handler = game.handler;
		CopyScreen fade = handler.startFade;

		Levels.Seconds(1.8f);
		Assert.True(fade.renderer.enabled && fade.transform.parent.camera.enabled);
		Assert.True(handler.lockControls && Hints.instance.showPauseHint);
		Assert.Equal(0, Time.timeScale);
		// At 1.8 s the fade still covers the screen with time stopped, and the music has not
		// started.
		Assert.DoesNotContain("HandleStartMusic", probe.heard);

		Levels.Seconds(2);
		Assert.Equal(new[] { "HandleStartMusic" }, probe.heard);
		Assert.True(handler.beginGamePauseMode);

		Levels.Press("Pause");
		Levels.Until(() => !handler.beginGamePauseMode);
		// Pressing Pause delivers HandleBeginGame, hides the fade and restores timeScale 1.
		Assert.Equal(new[] { "HandleStartMusic", "HandleBeginGame" }, probe.heard);
		Assert.False(fade.renderer.enabled || fade.transform.parent.camera.enabled);
		Assert.False(handler.lockControls || handler.freezeMode || Hints.instance.showPauseHint);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.errors);
	}
}
