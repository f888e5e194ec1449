/*
 * Checks Enemy behaviour without stepping physics. Each frame, the enemy is moved by hand from its
 * joint's target velocity, and its state, animation frame and drive are watched. Play builds a
 * fresh level with one enemy, an optional platform and extra setup. It stores game and enemy in
 * static fields that every helper reads, so each case must call Play first. Hit sends the
 * collision a drawing landing on the enemy would make.
 */
using System;
using UnityEngine;
using Xunit;
using States = Enemy.States;

public class EnemyTests
{
	static Levels.Game game;
	static Enemy enemy;

	// A begun level with an enemy (body on the Enemies layer, move joint, sprite child), and if
	// platform is not 0, a 40 wide platform there with its top at y 20.
	static void Play(Vector3 position, int dir, Action setup = null, float platform = 0)
	{
		Levels.NewSession();
		game = new Levels.Game(() =>
		{
			if (platform != 0)
				Levels.Box("Platform", new Vector3(platform, 19, 0), new Vector3(40, 2, 20));
			GameObject body = Levels.Box("Gobo", position, new Vector3(4, 4, 4)).gameObject;
			body.layer = LayerMask.NameToLayer("Enemies");
			body.AddComponent(typeof(ConfigurableJoint));
			body.AddComponent(typeof(Rigidbody));
			enemy = (Enemy)body.AddComponent(typeof(Enemy));
			enemy.dir = dir;
			enemy.maxHorizontalMovement = 100;
			enemy.neverPutOnHat = true;
			enemy.liftCOUNT_TO = 10;
			enemy.deathDustPrefab = Levels.Prefab("Death Dust");
			new GameObject("Sprite", typeof(MeshRenderer), typeof(EvilGoboAnimation)).transform.parent = enemy.transform;
			if (setup != null)
				setup();
		});
		game.Begin();
	}

	static Vector3 Drive
	{
		// The walking speed the enemy sets on its joint.
		get { return ((ConfigurableJoint)enemy.GetComponent(typeof(ConfigurableJoint))).targetVelocity; }
	}

	static int Frame
	{
		get { return ((EvilGoboAnimation)enemy.GetComponentInChildren(typeof(EvilGoboAnimation))).curFrame; }
	}

	// No simulation: the enemy is moved by its joint's target velocity, whose drive axis is -x.
	static void WalkUntil(Func<bool> done)
	{
		// Stops after 3000 frames at most. The assert then fails if the condition never came true.
		for (int i = 0; i < 3000 && !done(); i++)
		{
			// Moves by the drive speed times Levels.Frame for one frame.
			enemy.transform.position -= new Vector3(Drive.x * Levels.Frame, 0, 0);
			Levels.Frames(1);
		}
		Assert.True(done());
	}

	static void WalkUntil(States state)
	{
		WalkUntil(() => enemy.state == state);
	}

	static void WalkFor(float seconds)
	{
		float end = Time.time + seconds;
		// True only once Time.time is strictly past the end.
		WalkUntil(() => Time.time > end);
	}

	// The engine's message when a drawing lands on the enemy with that impact, touching it at y.
	static void Hit(Collider drawing, float impact, float y)
	{
		enemy.SendMessage("OnCollisionEnter", new Collision
		{
			collider = drawing,
			impactForceSum = new Vector3(0, -impact, 0),
			contacts = new[] { new ContactPoint { point = new Vector3(20, y, 0) } }
		});
	}

	[Fact]
	public void EnemyWalksAndKeepsTurningAtAWallAndAtALedge()
	{
		// The platform spans x 30 to 70 with its top at y 20. The wall's face is at x 32, so the
		// enemy turns near 37 at the wall and near 66 at the ledge.
		Play(new Vector3(45, 22, 0), -1, () =>
		{
			Levels.Box("Wall", new Vector3(31, 30, 0), new Vector3(2, 20, 20));
			enemy.putOnHatCycleTime = 2;
		}, 50);

		WalkUntil(States.TURNING);
		Assert.InRange(enemy.transform.position.x, 36, 38);
		WalkUntil(States.WALKING);
		Assert.Equal(1, enemy.dir);
		WalkUntil(States.TURNING);
		Assert.InRange(enemy.transform.position.x, 65, 67);
		WalkUntil(States.WALKING);
		Assert.Equal(-1, enemy.dir);
		// Long after its hat time, an enemy that never puts on its hat still turns.
		WalkFor(8);
		Assert.InRange(enemy.transform.position.x, 36, 67);
		// Walking drives the joint; off the ground its drive lets go.
		ConfigurableJoint joint = (ConfigurableJoint)enemy.GetComponent(typeof(ConfigurableJoint));
		Assert.Equal(JointDriveMode.Velocity, joint.xDrive.mode);
		// Lifting the enemy 50 units leaves it without ground: IN_JUMP, with the drive let go.
		enemy.transform.position += new Vector3(0, 50, 0);
		Levels.Frames(2);
		Assert.Equal(States.IN_JUMP, enemy.state);
		Assert.Equal(JointDriveMode.None, joint.xDrive.mode);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AChasingEnemyStopsAtALedgeAndTurnsTowardMax()
	{
		// The platform spans x -70 to -30, so the chasing enemy stops near its right ledge. With
		// Max moved to x -100, it turns back.
		Play(new Vector3(-60, 22, 0), 1, () => enemy.chaseMax = true, -50);

		WalkFor(3);
		Assert.InRange(enemy.transform.position.x, -35, -34);
		game.max.transform.position = new Vector3(-100, 3, 0);
		WalkUntil(() => enemy.dir == -1);
	}

	[Fact]
	public void EnemyLiftsADrawingInItsWay()
	{
		Play(new Vector3(20, 3, 0), -1);
		// An upright drawing at x 10 stands in the path of the enemy walking left from x 20.
		Collider post = GimmickTests.Draw(new Vector3(10, 14, 0), new Vector3(10, 2, 0));

		WalkUntil(States.LIFTING_DRAWING);
		Assert.True(post.attachedRigidbody.velocity.y > 0);
		Assert.Equal(58, Frame);
		Levels.Until(() => enemy.state == States.WALKING, 30);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EnemyWearsItsHatWithItsTypesFramesAndOnlyAHeavyDrawingOnItsBareHeadKillsIt()
	{
		Play(new Vector3(20, 3, 0), -1, () =>
		{
			enemy.neverPutOnHat = false;
			enemy.putOnHatCycleTime = 1;
			enemy.type = Enemy.Type.PIRAT;
		});
		Collider drawing = GimmickTests.Draw(new Vector3(10, 20, 0), new Vector3(30, 20, 0));
		Material sheet = enemy.GetComponentInChildren(typeof(EvilGoboAnimation)).renderer.material;

		WalkUntil(States.PUT_ON_HAT);
		// From PUT_ON_HAT to TAKE_OFF_HAT takes about 3.5 seconds, as asserted below.
		float start = Time.time;
		Assert.Equal(26, Frame);
		Assert.Equal(Vector3.zero, Drive);
		WalkUntil(States.PROTECTED);
		Assert.Equal(35, Frame);
		Assert.Equal(new Vector2(0.375f, 0.375f), sheet.GetTextureOffset("_MainTex"));
		// While PROTECTED, even a heavy hit at head height does nothing.
		Hit(drawing, 100, 8);
		Assert.Equal(States.PROTECTED, enemy.state);
		WalkUntil(States.TAKE_OFF_HAT);
		Assert.Equal(3.5f, Time.time - start, 1);
		Assert.Equal(37, Frame);
		WalkUntil(States.WALKING);

		Hit(drawing, 50, 8);
		Hit(drawing, 100, 3.5f);
		// Impact 50 is too light and a contact at y 3.5 is too low, so the enemy keeps walking.
		Assert.Equal(States.WALKING, enemy.state);
		Hit(drawing, 100, 8);
		Levels.Seconds(1.5f);
		Assert.Equal(States.DEAD, enemy.state);
		Assert.NotNull(GameObject.Find("Death Dust(Clone)"));
		// The killing drawing is destroyed and its ink returned, bringing inkUsed to 0.
		Assert.False(drawing);
		Assert.Equal(0, game.pen.inkUsed, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SuperMaxsTouchKillsTheEnemyInsteadOfMax()
	{
		Play(new Vector3(20, 3, 0), -1, () => new GameObject("Settings", typeof(SettingsHandler)));
		// Set after Begin, on the SettingsHandler whose object the setup added.
		SettingsHandler.superMax = true;

		enemy.SendMessage("OnCollisionEnter", new Collision { collider = game.max.collider });
		Assert.Equal(States.DEAD, enemy.state);
		Assert.NotEqual(MaxStates.SubStates.DEAD, game.max.state.subState);
		Assert.Empty(Engine.errors);
	}
}
