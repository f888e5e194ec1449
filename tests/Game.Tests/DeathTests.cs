/*
 * Checks Max's death from an enemy's touch. The GameHandler freezes time, replaces Max with a new
 * object at the spawn point behind a fade to black, and then resumes. A Probe on the "Music"
 * object records the handler messages in order. A second case shows that only Max's collider
 * kills, and that another touch while dying sends no second death message.
 */
using UnityEngine;
using Xunit;

public class DeathTests
{
	// An enemy on the ground at x 40, on the enemies' layer, as a level holds it.
	internal static Enemy Enemy()
	{
		Enemy enemy = Levels.Add<Enemy>("Enemy", new Vector3(40, 3, 0));
		enemy.gameObject.layer = LayerMask.NameToLayer("Enemies");
		enemy.gameObject.AddComponent(typeof(Rigidbody));
		((BoxCollider)enemy.gameObject.AddComponent(typeof(BoxCollider))).size = new Vector3(4, 6, 4);
		enemy.gameObject.AddComponent(typeof(ConfigurableJoint));
		new GameObject("Sprite", typeof(MeshRenderer), typeof(EvilGoboAnimation)).transform.parent = enemy.transform;
		return enemy;
	}

	/// <summary>
	/// Sends the message a real collision would, with its contact at the enemy's own position.
	/// DontRequireReceiver keeps the send from logging an error when nothing handles it.
	/// </summary>
	static void Touch(Enemy enemy, Collider body)
	{
		enemy.SendMessage("OnCollisionEnter", new Collision { collider = body, relativeVelocity = Vector3.left, contacts = new[] { new ContactPoint { point = enemy.transform.position } } }, SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void AnEnemysTouchKillsMaxAndANewMaxStandsAtTheSpawnPoint()
	{
		Levels.NewSession();
		Probe probe = null;
		Enemy enemy = null;
		Levels.Game game = new Levels.Game(() =>
		{
			probe = Levels.Add<Probe>("Music", Vector3.zero);
			enemy = Enemy();
		});
		GameHandler handler = game.handler;
		game.Begin();
		// Max stands 5 units left of the enemy at x 40.
		game.max.transform.position = new Vector3(35, 3, 0);
		Levels.Seconds(2);

		Touch(enemy, game.max.collider);
		Levels.Frames(1);
		Assert.Equal(MaxStates.SubStates.DEAD, game.max.state.subState);
		Assert.True(handler.freezeMode);
		// Within one frame of the touch, the death sets freezeMode and stops game time with
		// timeScale 0.
		Assert.Equal(0, Time.timeScale);

		// The handler's max points to a new object once the respawn happens. The old Max has been
		// destroyed by then, so it tests false.
		Levels.Until(() => handler.max != game.max.gameObject);
		Assert.False(game.max);
		Assert.Equal(new Vector3(0, 3, 0), handler.max.transform.position);
		Assert.Equal(0, handler.camScroller.transform.position.x);
		// The fade is fully black (alpha 1) at the respawn and clear again (alpha 0) once controls
		// unlock.
		Assert.Equal(1, handler.fadeToBlack.renderer.material.color.a);

		Levels.Until(() => !handler.lockControls && !handler.freezeMode);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, handler.fadeToBlack.renderer.material.color.a);
		Assert.Equal(new[] { "HandleBeginGame", "HandleStartMusic", "HandleMaxDeath", "HandleResumeGame" }, probe.heard);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OnlyMaxsTouchKillsAndASecondTouchWhileDyingChangesNothing()
	{
		Levels.NewSession();
		Probe probe = null;
		Enemy enemy = null;
		Collider crate = null;
		Levels.Game game = new Levels.Game(() =>
		{
			probe = Levels.Add<Probe>("Music", Vector3.zero);
			enemy = Enemy();
			crate = Levels.Box("Crate", new Vector3(36, 3, 0), new Vector3(2, 2, 2));
			crate.gameObject.AddComponent(typeof(Rigidbody));
		});
		game.Begin();

		// A crate's touch leaves the game running.
		Touch(enemy, crate);
		Levels.Frames(1);
		Assert.False(game.handler.freezeMode);

		Touch(enemy, game.max.collider);
		Levels.Frames(1);
		Touch(enemy, game.max.collider);
		Levels.Frames(1);
		Assert.True(game.handler.freezeMode);
		// The touch one frame after the killing one adds no second HandleMaxDeath.
		Assert.Single(probe.heard, "HandleMaxDeath");
		Assert.Empty(Engine.errors);
	}
}
