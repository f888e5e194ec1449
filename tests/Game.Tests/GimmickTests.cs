/*
 * Runs three reward gimmicks in fresh sessions built with Levels.Game: the whack-a-mole, the space
 * invaders with their cannon, and the photo secret. Each test sets the gimmick's fields inside the
 * level-building callback before Begin. It then drives the gimmick by sending trigger messages
 * directly, passing a drawing's collider from Draw or Max's collider. Rewarding and Rewarded share
 * the reward settings: the reward must appear at the gimmick's position plus pickUpPos, moving at
 * spawnVelocity.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GimmickTests
{
	/// <summary>
	/// Four distinct one-second clips, handed to the gimmicks as their hit sounds.
	/// </summary>
	static AudioClip[] Clips()
	{
		return new[] { new AudioClip("1", 1), new AudioClip("2", 1), new AudioClip("3", 1), new AudioClip("4", 1) };
	}

	// What both reward gimmicks hold: their sound, the hidden reward and where it springs from.
	static void Rewarding(dynamic gimmick)
	{
		gimmick.gameObject.AddComponent(typeof(AudioSource));
		// The offset from the gimmick at which the reward appears, so a gimmick at (40, 0, 0)
		// yields (40, 10, 0).
		gimmick.pickUpPos = new Vector3(0, 10, 0);
		gimmick.spawnVelocity = new Vector3(0, 30, 0);
		// The reward gets a Rigidbody so that Rewarded can read the velocity it is launched with.
		gimmick.rewardPickup = new GameObject("Reward", typeof(Rigidbody));
	}

	/// <summary>
	/// Passes only if the reward is active, at the given spot, moving at the spawnVelocity set in
	/// Rewarding, and the engine logged no errors.
	/// </summary>
	static void Rewarded(GameObject reward, Vector3 at)
	{
		Assert.True(reward.active);
		Assert.Equal(at, reward.transform.position);
		Assert.Equal(new Vector3(0, 30, 0), reward.rigidbody.velocity);
		Assert.Empty(Engine.errors);
	}

	// A mouse stroke (left of Max by default) and its first segment, which touches the gimmicks.
	public static Collider Draw(params Vector3[] points)
	{
		// With no points, the stroke runs from (-30, 30) to (-10, 30).
		Levels.Stroke(0, points.Length > 0 ? points : new[] { new Vector3(-30, 30, 0), new Vector3(-10, 30, 0) });
		// The newest drawing is taken as the last one FindObjectsOfType returns, and its first
		// capsule collider stands for the stroke.
		Object[] drawings = Object.FindObjectsOfType(typeof(Drawing));
		return (Collider)((Drawing)drawings[drawings.Length - 1]).GetComponentInChildren(typeof(CapsuleCollider));
	}

	[Fact]
	public void WhackAMoleGivesItsRewardAfterFourHardHits()
	{
		Levels.NewSession();
		WackAMoleGimick gimmick = null;
		new Levels.Game(() =>
		{
			gimmick = Levels.Add<WackAMoleGimick>("Whack A Mole", new Vector3(40, 0, 0));
			Rewarding(gimmick);
			gimmick.sndClips = Clips();
			gimmick.numberOfMoles = 5;
			gimmick.popupTime = 1;
			gimmick.moles = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				Mole mole = Levels.Add<Mole>("Mole", new Vector3(30 + 6 * i, 0, 0));
				mole.myParent = gimmick.gameObject;
				mole.force = 200;
				mole.wakeTime = 3;
				mole.deathParticles = Levels.Prefab("Mole Dust");
				gimmick.moles[i] = mole.gameObject;
			}
		}).Begin();
		Collider drawing = Draw();
		// Returns the mole that is currently up, or null when none is.
		Func<Mole> up = () => (Mole)Array.Find(Object.FindObjectsOfType(typeof(Mole)), m => ((Mole)m).imActive);

		// One mole is up at a time: a soft touch on a mole that is down is no miss that lets a
		// second one up; moles sent down by soft touches, or by switching the gimmick off and on,
		// still let the next one up.
		Levels.Until(() => up() != null);
		((Mole)Array.Find(Object.FindObjectsOfType(typeof(Mole)), m => !((Mole)m).imActive)).SendMessage("OnTriggerEnter", drawing);
		// For 90 frames after the soft touch on a down mole, at most one mole may be up.
		for (int i = 0; i < 90; i++, Levels.Frames(1))
			Assert.True(Array.FindAll(Object.FindObjectsOfType(typeof(Mole)), m => ((Mole)m).imActive).Length <= 1);
		// Six soft touches, each followed by a wait for the next mole to come up.
		for (int i = 0; i < 6; i++, Levels.Until(() => up() != null, 600))
			up().SendMessage("OnTriggerEnter", drawing);
		gimmick.gameObject.active = false;
		Levels.Seconds(0.5f);
		gimmick.gameObject.active = true;
		// Right after the gimmick is switched back on, no mole is up.
		Assert.Null(up());

		// Momentum 120 * 10 is over the mole's force.
		drawing.attachedRigidbody.velocity = new Vector3(0, -10, 0);
		// Each of four hard hits removes the hit mole, so the count falls 4, 3, 2, 1, and the
		// reward stays hidden until the fourth.
		for (int hit = 1; hit <= 4; hit++)
		{
			Assert.False(gimmick.rewardPickup.active);
			Levels.Until(() => up() != null);
			up().SendMessage("OnTriggerEnter", drawing);
			Levels.Frames(1);
			Assert.Equal(5 - hit, Object.FindObjectsOfType(typeof(Mole)).Length);
		}
		// A mole left after the reward can still be hit.
		Mole last = (Mole)Object.FindObjectOfType(typeof(Mole));
		last.SendMessage("OnTriggerEnter", drawing);
		Levels.Frames(1);
		// Unity's overloaded bool makes a destroyed object test false.
		Assert.False(last);
		Rewarded(gimmick.rewardPickup, new Vector3(40, 10, 0));
	}

	[Fact]
	public void TheCannonLaunchesADrawingAndSpaceInvadersGiveTheirRewardAfterFourHits()
	{
		Levels.NewSession();
		SpaceInvadersGimmick invaders = null;
		SpaceInvaderCannon cannon = null;
		Levels.Game game = new Levels.Game(() =>
		{
			Levels.SoundRig();
			invaders = Levels.Add<SpaceInvadersGimmick>("Space Invaders", new Vector3(60, 40, 0));
			Rewarding(invaders);
			invaders.goboHitSounds = Clips();
			invaders.cameraTriggerLow = new GameObject("Low", typeof(CameraTargetAttributes), typeof(CameraChangeTrigger));
			invaders.cameraTriggerHigh = new GameObject("High", typeof(CameraTargetAttributes), typeof(CameraChangeTrigger));
			GameObject row = new GameObject("Row");
			row.transform.parent = invaders.transform;
			for (int i = 0; i < 4; i++)
			{
				SpaceInvaderTrigger invader = Levels.Add<SpaceInvaderTrigger>("Invader", new Vector3(50 + 6 * i, 50, 0));
				invader.transform.parent = row.transform;
				invader.explosion = Levels.Prefab("Invader Explosion");
			}
			new GameObject("Space Camera Trigger", typeof(CameraChangeTrigger));
			cannon = Levels.Add<SpaceInvaderCannon>("Cannon", new Vector3(60, 2, 0));
			cannon.gameObject.AddComponent(typeof(Rigidbody));
			cannon.gameObject.AddComponent(typeof(AudioSource));
			cannon.gameObject.AddComponent(typeof(Audio));
			cannon.moveSound = new GameObject("Cannon Rolling", typeof(AudioSource));
			cannon.cannonFuse = new AudioClip("fuse", 3);
			cannon.cannonBoom = new AudioClip("boom", 1);
		});
		game.Begin();

		// A merged drawing: a second stroke crosses the first.
		Collider shot = Draw();
		// This vertical stroke at x -20 crosses the first one, so shot's body becomes the merged
		// drawing's body.
		Draw(new Vector3(-20, 40, 0), new Vector3(-20, 20, 0));
		Rigidbody body = shot.attachedRigidbody;
		cannon.SendMessage("OnTriggerEnter", shot);
		Levels.Seconds(1);
		// Entering again within the fuse launches it once.
		cannon.SendMessage("OnTriggerEnter", shot);
		Levels.Seconds(0.9f);
		// 1.9 s after the first entry nothing has launched, yet by 2.1 s it has: the fuse runs
		// from the first entry, and the second entry does not restart it.
		Assert.Equal(0, body.velocity.y);
		Levels.Seconds(0.2f);
		// The upward speed is 300 less 0.8 per unit of the drawing's mass.
		Assert.Equal(new Vector3(0, 300 - body.mass * 0.8f, 0), body.velocity);
		Levels.Seconds(1);
		Assert.Equal(20, body.transform.position.y);
		// The camera scroller now follows the launched drawing.
		Assert.Same(shot.transform, game.handler.camScroller.target);

		// Each hit removes that invader and every drawing. The first hit uses the launched shot,
		// later ones a fresh stroke.
		for (int hit = 1; hit <= 4; hit++)
		{
			Assert.False(invaders.rewardPickup.active);
			SpaceInvaderTrigger invader = (SpaceInvaderTrigger)Object.FindObjectOfType(typeof(SpaceInvaderTrigger));
			invader.SendMessage("OnTriggerEnter", hit == 1 ? shot : Draw());
			Levels.Frames(1);
			Assert.False(invader);
			Assert.Empty(Object.FindObjectsOfType(typeof(Drawing)));
		}
		// (60, 40, 0) plus pickUpPos (0, 10, 0).
		Rewarded(invaders.rewardPickup, new Vector3(60, 50, 0));
	}

	[Fact]
	public void PhotoSecretRevealsItsSecretOnlyAfterMaxStandsStillInIt()
	{
		Levels.NewSession();
		PhotoSecret photo = null;
		Levels.Game game = new Levels.Game(() =>
		{
			Levels.SoundRig();
			photo = Levels.Add<PhotoSecret>("Photo Spot", new Vector3(0, 3, 0));
			photo.secret = new GameObject("Secret", typeof(Rigidbody));
			photo.secretParticles = Levels.Prefab("Secret Particles");
			photo.sound = new AudioClip("click", 1);
		});
		game.Begin();
		GameObject secret = photo.secret;
		Assert.False(secret.active);
		// Reports Max as staying inside the photo spot each time it is called.
		Action stay = () => photo.gameObject.SendMessage("OnTriggerStay", game.max.collider);

		// While Max walks, 120 frames inside the spot do not reveal the secret. Timing starts once
		// the input stops.
		Input.SetAxis("Horizontal", 1);
		for (int i = 0; i < 120; i++, Levels.Frames(1))
			stay();
		Input.SetAxis("Horizontal", 0);
		float still = Time.time;
		Levels.Until(() => { stay(); return secret.active; }, 200);
		// The secret appears about 1.5 s after Max stops, and is launched upward at 50.
		Assert.InRange(Time.time - still, 1.4f, 1.6f);
		Assert.Equal(new Vector3(0, 50, 0), secret.rigidbody.velocity);
		Levels.Frames(1);
		// The photo spot is gone one frame after the reveal.
		Assert.False(photo);
		Assert.Empty(Engine.errors);
	}
}
