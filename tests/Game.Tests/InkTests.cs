using UnityEngine;
using Xunit;

public class InkTests
{
	static InkPowerUp pickup;
	static MonsterStealingInkScript monster;
	static CheckPoint checkPoint;

	static Vector3 ScreenMark(float x, float fromTop)
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f + x, Screen.height - fromTop, 100));
	}

	// A level with a pickup, a checkpoint and the monster's theft zone, and what extra adds.
	static Levels.Game Level(System.Action extra = null)
	{
		return new Levels.Game(() =>
		{
			pickup = Levels.Add<InkPowerUp>("Pickup", new Vector3(20, 3, 0));
			checkPoint = Levels.Add<CheckPoint>("Checkpoint", new Vector3(40, 3, 0));
			checkPoint.inkEffect = Levels.Prefab("Checkpoint Ink", typeof(ParticleEmitter), typeof(InkGoFromPenToCheckPoint));
			monster = Levels.Add<MonsterStealingInkScript>("Monster", new Vector3(60, 3, 0));
			monster.inkEffect = Levels.Prefab("Stolen Ink", typeof(LineRenderer), typeof(TimedTrail), typeof(InkToStealingVacuumer));
			if (extra != null)
				extra();
		});
	}

	[Fact]
	public void PickupsRefillAndScoreThenTheMonsterTakesTheInkBack()
	{
		Levels.NewSession();
		InkPowerUp other = null, secret = null;
		Levels.Game game = Level(() =>
		{
			other = Levels.Add<InkPowerUp>("Pickup", Vector3.zero);
			secret = Levels.Add<InkPowerUp>("Secret", Vector3.zero);
			secret.isSecret = true;
			secret.secretId = 3;
		});
		game.Begin();
		Levels.Stroke(0, new Vector3(-30, 30, 0), new Vector3(-10, 30, 0), new Vector3(10, 30, 0), new Vector3(30, 30, 0));
		Assert.Equal(60, game.pen.inkUsed, 3);

		// Two pickups a frame apart stack onto one refill; a second touch counts nothing.
		Levels.Enter(pickup);
		Levels.Frames(1);
		Levels.Enter(other);
		Levels.Enter(other);
		Levels.Enter(secret);
		Levels.Seconds(1.5f);
		Assert.Equal(40, game.pen.inkUsed, 3);
		Assert.Equal(0.6f, game.pen.ink.transform.localScale.x, 3);
		Score score = game.handler.score;
		Assert.Equal(2, score.score);
		Assert.Equal("2/2", score.hud.text);
		Assert.Equal(1, score.hud.lightInBulp, 3);
		Assert.Equal(1, score.secrets);
		Assert.Equal(1, score.maxSecrets);
		Assert.Equal(new object[] { 3 }, score.secretsNameArr.ToArray());
		Assert.False(pickup || other || secret);

		// The theft wipes the drawings without refund and leaves only the ink picked up since
		// the last checkpoint.
		Levels.Enter(monster);
		GameObject stolen = GameObject.Find("Stolen Ink(Clone)");
		Vector3 stolenAt = stolen.transform.position;
		Levels.Until(() => { if (stolen) stolenAt = stolen.transform.position; return !stolen; }, 90);
		Assert.True(Vector3.Distance(ScreenMark(35, 130), stolenAt) < 0.1f);
		Levels.Seconds(1);
		Assert.Empty(Object.FindObjectsOfType(typeof(Drawing)));
		Assert.Equal(80, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACheckpointMovesTheRespawnAndLimitsTheTheftAndFullInkOrFullMarkerRefill()
	{
		Levels.NewSession();
		InkPowerUp later = null;
		Levels.Game game = Level(() => later = Levels.Add<InkPowerUp>("Pickup", new Vector3(50, 3, 0)));
		game.Begin();
		Levels.Stroke(0, new Vector3(-30, 30, 0), new Vector3(-10, 30, 0), new Vector3(10, 30, 0), new Vector3(30, 30, 0));
		Levels.Enter(pickup);
		Levels.Seconds(1.5f);

		// Passed once: the respawn point moves there and ink flies from the pen to its mark.
		Levels.Enter(checkPoint);
		Levels.Enter(checkPoint);
		Assert.Equal(checkPoint.transform.position, game.handler.spawnPoint);
		Assert.True(game.handler.checkPointMade);
		ParticleEmitter ink = (ParticleEmitter)Assert.Single(Object.FindObjectsOfType(typeof(ParticleEmitter)));
		Levels.Until(() => !ink.emit, 200);
		Assert.True(Vector3.Distance(ScreenMark(-250, 40), ink.transform.position) < 4.5f);

		// The theft takes only the ink picked up after the checkpoint.
		Levels.Enter(later);
		Levels.Seconds(1.5f);
		Assert.Equal(40, game.pen.inkUsed, 3);
		Levels.Enter(monster);
		Levels.Seconds(1.5f);
		Assert.Equal(90, game.pen.inkUsed, 3);

		Input.Type(CheatCodeChecker.fullInkCheatCode);
		Levels.Seconds(1.5f);
		Assert.Equal(0, game.pen.inkUsed, 3);

		// In full-marker mode the pickups are gone, the pen starts full and nothing is stolen.
		Levels.NewSession();
		SettingsHandler.fullMarker = true;
		game = Level();
		game.Begin();
		Assert.False(pickup);
		Levels.Stroke(0, new Vector3(-30, 30, 0), new Vector3(-10, 30, 0));
		Levels.Enter(monster);
		Levels.Seconds(1.5f);
		Assert.Single(Object.FindObjectsOfType(typeof(Drawing)));
		Assert.Equal(20, game.pen.inkUsed, 3);
	}
}
