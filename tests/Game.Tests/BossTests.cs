using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BossTests
{
	static bool Playing(Component owner, AudioClip clip)
	{
		return Array.Exists(owner.GetComponents(typeof(AudioSource)), s => ((AudioSource)s).clip == clip && ((AudioSource)s).isPlaying);
	}

	static Vector2 Facing(TheMonster monster)
	{
		return monster.GetComponentInChildren(typeof(MeshRenderer)).renderer.material.GetTextureScale("_MainTex");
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
			monster.wakeDistance = 30;
			monster.dyingTime = 1;
			monster.hitsToKill = 2;
			sounds = (MonsterSounds)monster.gameObject.AddComponent(typeof(MonsterSounds));
			foreach (FieldInfo f in typeof(MonsterSounds).GetFields())
			{
				if (f.FieldType == typeof(AudioClip))
					f.SetValue(sounds, new AudioClip(f.Name, 1));
				else
					f.SetValue(sounds, new[] { new AudioClip(f.Name, 1) });
			}
			new GameObject("Pause Sprite", typeof(MeshRenderer), typeof(ChangePauseDirMonster)).transform.parent = monster.transform;
		});
		game.Begin();
		Levels.Frames(2);
		Assert.Equal(TheMonster.States.IDLE, monster.state);
		Assert.True(Playing(sounds, sounds.idleSound));
		Assert.Equal(new Vector2(-1, 1), Facing(monster));

		game.max.transform.position = new Vector3(60, 3, 0);
		Levels.Frames(2);
		Assert.Equal(TheMonster.States.WALKING, monster.state);
		Assert.Equal(new Vector2(1, 1), Facing(monster));
		Assert.True(Playing(sounds, sounds.startLaughSound));
		Assert.Same(sounds.normalMusic, looper.tempMusicLoop);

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
		Levels.Until(() => !monster, 120);
		UnityEngine.Object[] all = GameObject.FindObjectsOfType(typeof(AudioSource));
		Assert.Single(all, s => ((AudioSource)s).clip == sounds.deathExplodeBoomSound && ((AudioSource)s).isPlaying);
		Assert.False(((Metronom)GameObject.FindObjectOfType(typeof(Metronom))).musicPlay);
		Assert.Equal(0, AudioMixer.Instance.getVolume());
		Assert.Empty(Engine.errors);
	}
}
