/*
 * Plays a whole boss fight in one scripted level and checks that each state of TheMonster brings
 * its own sound, music loop and sprite facing. The setup lambda builds the sound rig, a monster
 * with short timings and built prefabs, a pen with a suck clip, and a MonsterSounds whose clips
 * are made by reflection. The body then moves Max, waits for each state with Levels.Until, and
 * sends collision messages. At each step it asserts on the boss state, the pen, the ink flight,
 * the spawned clones and which AudioSource plays. Small helpers find playing clips, read the
 * sprite's texture scale and look up prefab instances.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BossTests
{
	/// <summary>
	/// True when any AudioSource on the owner's object holds this clip and is playing. An object
	/// may carry several sources, so each one is checked.
	/// </summary>
	static bool Playing(Component owner, AudioClip clip)
	{
		return Array.Exists(owner.GetComponents(typeof(AudioSource)), s => ((AudioSource)s).clip == clip && ((AudioSource)s).isPlaying);
	}

	/// <summary>
	/// Reads the main texture scale of the first MeshRenderer under the monster. Below, x -1 is its
	/// facing while idle and x 1 its facing once Max stands to its right.
	/// </summary>
	static Vector2 Facing(TheMonster monster)
	{
		return monster.GetComponentInChildren(typeof(MeshRenderer)).renderer.material.GetTextureScale("_MainTex");
	}

	static GameObject Clone(string name)
	{
		// Unity names instantiated prefabs with a "(Clone)" suffix, so this finds a live instance
		// of the named prefab.
		return GameObject.Find(name + "(Clone)");
	}

	[Fact]
	public void TheMonstersStatesDriveItsSoundsMusicAndFacing()
	{
		Levels.NewSession();
		TheMonster monster = null;
		MonsterSounds sounds = null;
		MusicLooperWii looper = null;
		Levels.Game game = new Levels.Game(() =>
		{
			looper = Levels.SoundRig();
			monster = Levels.Add<TheMonster>("The Monster", new Vector3(40, 10, 0));
			// These timings keep each attack and the death inside the frame limits given to
			// Levels.Until below, and two hits kill.
			monster.wakeDistance = 30;
			monster.dyingTime = 1;
			monster.hitsToKill = 2;
			monster.attackInterval = 1;
			monster.attackTime = 1;
			monster.inkToVacuumer = Levels.Prefab("Ink To Vacuumer", typeof(LineRenderer), typeof(TimedTrail), typeof(InkToVacuumer));
			monster.shot = Levels.Prefab("Shot", typeof(Rigidbody));
			monster.spawn = Engine.Prefab(() => DeathTests.Enemy().gameObject);
			GameObject pen = GameObject.Find("Pen");
			pen.AddComponent(typeof(AudioSource));
			((PenDrawingSound)pen.AddComponent(typeof(PenDrawingSound))).suck = new AudioClip("suck", 1);
			sounds = (MonsterSounds)monster.gameObject.AddComponent(typeof(MonsterSounds));
			// Fills every public field of MonsterSounds. A field of type AudioClip gets a clip
			// named after the field, and any other field gets a one-element clip array, so a field
			// of another type would make SetValue throw.
			foreach (FieldInfo f in typeof(MonsterSounds).GetFields())
			{
				if (f.FieldType == typeof(AudioClip))
					f.SetValue(sounds, new AudioClip(f.Name, 1));
				else
					f.SetValue(sounds, new[] { new AudioClip(f.Name, 1) });
			}
			// The sucking starts with a clip shorter than the attack, then loops.
			sounds.suckingSoundStart.length = 0.5f;
			new GameObject("Pause Sprite", typeof(MeshRenderer), typeof(ChangePauseDirMonster)).transform.parent = monster.transform;
		});
		game.Begin();
		// Looked up only after Begin, since the level is built there.
		AudioSource suck = GameObject.Find("suckSound").audio;
		GimmickTests.Draw(new Vector3(20, 30, 0), new Vector3(40, 30, 0));
		// Recorded before the vacuum attack, which is checked below to leave inkUsed unchanged.
		float inkUsed = game.pen.inkUsed;
		Levels.Frames(2);
		Assert.Equal(TheMonster.States.IDLE, monster.state);
		Assert.True(Playing(sounds, sounds.idleSound));
		Assert.Equal(new Vector2(-1, 1), Facing(monster));

		// At x 60, Max is 20 units from the boss at x 40, inside wakeDistance 30. So the boss
		// wakes, walks, turns to face x 1 and switches to the normal music.
		game.max.transform.position = new Vector3(60, 3, 0);
		Levels.Frames(2);
		Assert.Equal(TheMonster.States.WALKING, monster.state);
		Assert.Equal(new Vector2(1, 1), Facing(monster));
		Assert.True(Playing(sounds, sounds.startLaughSound));
		Assert.Same(sounds.normalMusic, looper.tempMusicLoop);

		// The attacks in turn: the drawing is sucked in and its ink flies to the boss, a shot
		// flies at Max, an enemy appears beside the boss.
		Levels.Until(() => monster.state == TheMonster.States.VACUM_DRAWING, 90);
		Levels.Frames(1);
		Assert.Empty(Levels.Drawings());
		// Sucking the drawing in removes it but gives none of its ink back.
		Assert.Equal(inkUsed, game.pen.inkUsed, 3);
		Assert.Equal(Pen.PenStates.Suck, game.pen.state);
		Assert.True(suck.isPlaying);
		Assert.True(Playing(sounds, sounds.suckingSoundStart));
		GameObject ink = Clone("Ink To Vacuumer");
		Assert.Same(monster.gameObject, ((InkToVacuumer)ink.GetComponent(typeof(InkToVacuumer))).monster);
		Vector3 inkAt = ink.transform.position;
		// Tracks the ink clone's last position until it is destroyed. A destroyed Unity object
		// tests false, so inkAt ends at its final spot, which must lie within 5 units of the boss.
		Levels.Until(() => { if (ink) inkAt = ink.transform.position; return !ink; }, 90);
		Assert.True(Vector3.Distance(inkAt, monster.transform.position) < 5);
		// The start clip lasts 0.5 s, less than attackTime 1, so it ends during the attack and the
		// looping suckingSound takes over.
		Levels.Until(() => !Playing(sounds, sounds.suckingSoundStart), 90);
		Assert.True(suck.isPlaying && Playing(sounds, sounds.suckingSound));

		Levels.Until(() => monster.state == TheMonster.States.BURBING, 90);
		Levels.Frames(1);
		Assert.Equal(Pen.PenStates.Inactive, game.pen.state);
		Assert.False(suck.isPlaying);
		Assert.True(Playing(sounds, sounds.shootSound));
		Assert.Equal((game.max.transform.position - monster.transform.position).normalized * monster.shotSpeed, Clone("Shot").rigidbody.velocity);

		Levels.Until(() => monster.state == TheMonster.States.WALKING, 90);
		Levels.Frames(1);
		Assert.True(Playing(sounds, sounds.shootSoundStop));
		Levels.Until(() => monster.state == TheMonster.States.SPAWN_ATTACK, 90);
		Levels.Frames(1);
		Assert.True(Playing(sounds, sounds.summonSound));
		// The enemy appears spawnDistance ahead of the boss along dir, within 1 unit in x.
		Assert.Equal(monster.transform.position.x + monster.dir * monster.spawnDistance, Clone("Enemy").transform.position.x, 1);
		Levels.Until(() => monster.state == TheMonster.States.WALKING, 90);
		// A large interval keeps new attacks from starting during the hit checks below.
		monster.attackInterval = 100;

		// The same downward hit is sent twice. The first hit stuns the boss, and the second, sent
		// once it walks again, reaches hitsToKill 2.
		Collision hit = new Collision { collider = GimmickTests.Draw(new Vector3(50, 30, 0), new Vector3(70, 30, 0)) };
		hit.relativeVelocity = new Vector3(0, -50, 0);
		monster.SendMessage("OnCollisionEnter", hit);
		Levels.Frames(1);
		Assert.Equal(TheMonster.States.STUNNED, monster.state);
		Assert.True(Playing(sounds, sounds.monsterHitSounds[0]));
		Assert.Same(sounds.stressMusicLoop, looper.tempMusicLoop);

		Levels.Until(() => monster.state == TheMonster.States.WALKING, 200);
		monster.SendMessage("OnCollisionEnter", hit);
		Levels.Frames(1);
		Assert.Equal(TheMonster.States.DYING, monster.state);
		Assert.True(Playing(sounds, sounds.dieSound));
		// With dyingTime 1 the boss object is gone within 120 frames. Then exactly one source
		// plays the boom, the Metronom stops and the mixer volume is 0.
		Levels.Until(() => !monster, 120);
		UnityEngine.Object[] all = GameObject.FindObjectsOfType(typeof(AudioSource));
		Assert.Single(all, s => ((AudioSource)s).clip == sounds.deathExplodeBoomSound && ((AudioSource)s).isPlaying);
		Assert.False(((Metronom)GameObject.FindObjectOfType(typeof(Metronom))).musicPlay);
		Assert.Equal(0, AudioMixer.Instance.getVolume());
		Assert.Empty(Engine.errors);
	}
}
