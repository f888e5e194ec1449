/*
 * Checks GameHandler as the level's hub. One frame after the level is built, it holds Max, the
 * pen, the start fade and its other parts, with the spawn point at Max's start and gravity at
 * -150. Pause toggles freezeMode along with timeScale 0 and 1. The settings flags replace Max and
 * drop pickups, and the next-checkpoint cheat only works in play. SuperMaxSlot supplies the prefab
 * before the hub wakes.
 */
using UnityEngine;
using Xunit;

/// <summary>Sets the hub's super max prefab as the level's inspector does: it wakes before the hub.</summary>
class SuperMaxSlot : MonoBehaviour
{
	public GameObject prefab;

	/// <summary>
	/// The cast needs a GameHandler in the scene; if there is none, the null result makes the
	/// assignment throw.
	/// </summary>
	void Awake()
	{
		((GameHandler)FindObjectOfType(typeof(GameHandler))).superMaxPrefab = prefab;
	}
}

public class HubTests
{
	[Fact]
	public void TheHubFindsTheLevelsPartsAndPauseFreezesAndResumes()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		GameHandler handler = game.handler;
		// One frame lets the handler gather the level's parts.
		Levels.Frames(1);

		Assert.Same(game.max.gameObject, handler.max);
		Assert.Same(game.pen, handler.penScript);
		Assert.True(handler.startFade && handler.activityArea && handler.score && handler.camScroller && handler.audioListener);
		Assert.Equal(new Vector3(0, 3, 0), handler.spawnPoint);
		Assert.Equal(-150, Physics.gravity.y);

		game.Begin();
		Levels.Press("Pause");
		Assert.True(handler.freezeMode);
		Assert.Equal(0, Time.timeScale);
		Levels.Press("Pause");
		Assert.False(handler.freezeMode);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SuperMaxSpeedModeAndFullMarkerChangeTheLevel()
	{
		Levels.NewSession();
		// All three flags are set before the level is built, so they act while it starts.
		SettingsHandler.superMax = SettingsHandler.speedMode = SettingsHandler.fullMarker = true;
		GameObject superMax = null;
		InkPowerUp pickup = null;
		Levels.Game game = new Levels.Game(() =>
		{
			superMax = Levels.Prefab("Super Max", typeof(Max), typeof(MaxSounds), typeof(Rigidbody));
			Levels.Add<SuperMaxSlot>("Inspector", Vector3.zero).prefab = superMax;
			pickup = Levels.Add<InkPowerUp>("Pickup", new Vector3(20, 3, 0));
		});
		GameHandler handler = game.handler;
		// Speed mode sets timeScale to 1.65 before the first frame and keeps it after Begin.
		Assert.Equal(1.65f, Time.timeScale);
		Levels.Frames(1);

		// The original Max is gone: a super Max from the prefab stands at the spawn point (0, 3,
		// 0), and full marker has removed the pickup.
		Assert.False(game.max);
		Assert.True(handler.maxScript.isSuperMax);
		Assert.Equal(new Vector3(0, 3, 0), handler.max.transform.position);
		Assert.Same(superMax, handler.maxPrefab);
		Assert.False(pickup);

		game.Begin();
		Assert.Equal(1.65f, Time.timeScale);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheCheckpointCheatMovesMaxOnOneCheckpointAtATimeOnlyInPlay()
	{
		Levels.NewSession();
		Levels.Game game = new Levels.Game();
		CheckPoint first = Levels.Add<CheckPoint>("Checkpoint 1", new Vector3(50, 3, 0));
		CheckPoint second = Levels.Add<CheckPoint>("Checkpoint 2", new Vector3(100, 3, 0));
		first.inkEffect = second.inkEffect = Levels.Prefab("Checkpoint Ink");
		// The cheat follows this array in order.
		game.handler.score.checkPoints = new[] { first, second };

		// Typed before Begin, the code is ignored: Max stays at x 0 and no cheat is flagged.
		Input.Type(CheatCodeChecker.nextCheckpointCheatCode);
		Levels.Frames(1);
		game.Begin();
		Assert.Equal(0, game.max.transform.position.x);
		Assert.False(SettingsHandler.IsCheatCodeEntered());

		Input.Type(CheatCodeChecker.nextCheckpointCheatCode);
		Levels.Frames(1);
		Assert.Equal(first.transform.position, game.max.transform.position);
		Assert.Equal(first.transform.position, game.handler.spawnPoint);
		Assert.True(SettingsHandler.IsCheatCodeEntered());

		// Two more entries leave Max at the second checkpoint, the last one in the array.
		for (int i = 0; i < 2; i++)
		{
			Input.Type(CheatCodeChecker.nextCheckpointCheatCode);
			Levels.Frames(1);
		}
		Assert.Equal(second.transform.position, game.max.transform.position);
		Assert.Empty(Engine.errors);
	}
}
