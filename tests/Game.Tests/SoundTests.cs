/*
 * Checks sounds that are timed to the metronome's eighths or that follow bodies: footsteps,
 * trigger sounds, grabbing, looping object sounds, impacts and splashes, the ducking on an extreme
 * jump, and the pen's scribble and erase. Tests that need timing build MusicTests' level so the
 * metronome runs. NextEighth waits for the counter to change. OneShots lists the sorted clips of
 * the playing sources named "One shot audio", so the sounds fired in one eighth can be compared.
 * Body makes a scripted object with a moving rigidbody.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundTests
{
	static AudioClip Clip(string name, float length = 1)
	{
		return new AudioClip(name, length);
	}

	/// <summary>The sorted clip names of the one-shot sounds playing now.</summary>
	static List<string> OneShots()
	{
		List<string> clips = new List<string>();
		foreach (AudioSource s in Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (s.gameObject.name == "One shot audio" && s.isPlaying)
				clips.Add(s.clip.name);
		}
		clips.Sort();
		return clips;
	}

	static void NextEighth(Metronom metronome)
	{
		int beat = metronome.beatSub8Counter;
		// At 120 bpm an eighth is 0.25 s, or 15 frames at 60 fps, so 20 frames is enough.
		Levels.Until(() => metronome.beatSub8Counter != beat, 20);
	}

	static T Body<T>(string name, Vector3 velocity) where T : Component
	{
		T script = Levels.Add<T>(name, Vector3.zero);
		((Rigidbody)script.gameObject.AddComponent(typeof(Rigidbody))).velocity = velocity;
		return script;
	}

	static float Level(Component c)
	{
		// Reads the volume on the component's Audio, not on its AudioSource.
		return ((Audio)c.GetComponent(typeof(Audio))).volume;
	}

	[Fact]
	public void FootstepsAndTriggeredSoundsPlayOnTheEighths()
	{
		Levels.NewSession();
		SoundTrigger trigger = null;
		Levels.Game game = MusicTests.MusicLevel(() =>
		{
			trigger = Levels.Add<SoundTrigger>("Sound Trigger", new Vector3(50, 0, 0));
			trigger.TriggerObject = "Max";
			trigger.sound = Clip("bang", 0.5f);
			((MaxSounds)Object.FindObjectOfType(typeof(MaxSounds))).maxHangSound = Clip("hang");
		});
		Metronom metronome = MusicTests.Start(game);
		GameObject ground = GameObject.Find("Ground");
		((ObjectAttributes)ground.AddComponent(typeof(ObjectAttributes))).walkSound = Clip("step", 0.1f);
		// The collision with the ground gives Max that ground's walk sound.
		game.max.SendMessage("OnCollisionEnter", new Collision { collider = ground.collider });
		AudioSource footstep = MusicTests.Sound("step");

		Input.SetAxis("Horizontal", 1);
		NextEighth(metronome);
		int steps = 0;
		// Each frame a footstep must start exactly when the eighth counter changes. Over 110
		// frames, about 7.3 eighths of 15 frames, that makes 7 steps. The first two step pitches
		// are expected at 1.1 and 1.2.
		for (int i = 0; i < 110; i++)
		{
			int beat = metronome.beatSub8Counter;
			bool was = footstep.isPlaying;
			Levels.Frames(1);
			Assert.Equal(beat != metronome.beatSub8Counter, footstep.isPlaying && !was);
			if (footstep.isPlaying && !was && ++steps < 3)
				Assert.Equal(1 + 0.1f * steps, footstep.pitch, 3);
		}
		Assert.Equal(7, steps);

		NextEighth(metronome);
		Levels.Enter(trigger, game.max);
		Levels.Frames(3);
		// The trigger's sound waits for the next eighth, then plays once.
		Assert.Empty(OneShots());
		NextEighth(metronome);
		Levels.Frames(1);
		Assert.Equal(new[] { "bang" }, OneShots());
		float dist = Vector2.Distance(new Vector2(50, 0), game.handler.audioListener.transform.position);
		// The volume falls with distance to the listener: 1 - distance / 250.
		Assert.Equal(1 - dist / 250, GameObject.Find("One shot audio").audio.volume, 3);

		Levels.Seconds(1);
		Levels.Enter(trigger, game.max);
		Levels.Seconds(0.5f);
		// A second entry 1.5 s later stays silent. After HandleMaxDeath the trigger sounds again.
		Assert.Empty(OneShots());
		trigger.SendMessage("HandleMaxDeath");
		Levels.Enter(trigger, game.max);
		Levels.Seconds(0.3f);
		Assert.Equal(new[] { "bang" }, OneShots());

		// Taking hold of a body sounds on the next eighth.
		Levels.Box("Crate", new Vector3(3, 3, 0), new Vector3(2, 2, 2)).gameObject.AddComponent(typeof(Rigidbody));
		Input.SetButton("Push/Pull", true);
		Levels.Frames(2);
		Assert.False(MusicTests.Sound("hang").isPlaying);
		NextEighth(metronome);
		Levels.Frames(1);
		Assert.True(MusicTests.Sound("hang").isPlaying);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LoopingObjectSoundsFollowTheirBodiesSpeed()
	{
		Levels.NewSession();
		MovingObjectSound mover = null;
		RollingObjectSound roller = null;
		PulleySound pulley = null;
		RotatingObjectSound wheel = null;
		Levels.Game game = new Levels.Game(() =>
		{
			mover = Body<MovingObjectSound>("Mover", new Vector3(10, 0, 0));
			roller = Body<RollingObjectSound>("Roller", new Vector3(7, 0, 0));
			wheel = Body<RotatingObjectSound>("Wheel", Vector3.zero);
			wheel.rigidbody.angularVelocity = new Vector3(0, 0, -5);
			pulley = Levels.Add<PulleySound>("Pulley", Vector3.zero);
			pulley.transform.parent = Levels.Add<Rigidbody>("Rope", Vector3.zero).transform;
			mover.minSpeed = roller.minSpeed = 2;
			mover.maxSpeed = roller.maxSpeed = wheel.maxSpeed = 10;
			mover.changePitch = true;
			mover.hoverSound = Clip("hover");
			foreach (Component c in new Component[] { mover, roller, pulley })
				Tools.AddSound(c.gameObject, Clip("loop"), true, c == pulley, 1, 200);
		});
		game.Begin();
		Rigidbody rope = pulley.transform.parent.rigidbody;
		rope.velocity = new Vector3(0, -5, 0);
		Levels.Frames(3);
		Assert.True(mover.audio.isPlaying && roller.audio.isPlaying);
		Assert.Equal(1.1f, mover.audio.pitch, 3);
		Assert.Equal(1, Level(mover), 3);
		float dist = Vector2.Distance(Vector2.zero, game.handler.audioListener.transform.position);
		// The roller's volume is half of 1 - distance / 200.
		Assert.Equal(0.5f * (1 - dist / 200), roller.audio.volume, 3);
		Assert.Equal(0.5f, Level(pulley), 3);
		Assert.Equal(0.5f, wheel.audio.volume, 3);
		// The wheel spins at 5 against a maxSpeed of 10, and the test expects volume 0.5 and pitch
		// 1.5.
		Assert.Equal(1.5f, wheel.audio.pitch, 3);

		mover.rigidbody.velocity = Vector3.zero;
		// A speed of (1, 1) is about 1.41, below the minSpeed of 2, so the roller and pulley are
		// expected silent. The stopped mover switches to its hover clip.
		roller.rigidbody.velocity = rope.velocity = new Vector3(1, 1, 0);
		Levels.Frames(3);
		Assert.True(mover.audio.isPlaying);
		Assert.Same(mover.hoverSound, mover.audio.clip);
		Assert.Equal(0, roller.audio.volume);
		Assert.Equal(0, Level(pulley));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ImpactsAndSplashesSoundOnTheNextEighthAboveTheirThresholds()
	{
		Levels.NewSession();
		SoundScript crate = null;
		WaterSound[] water = new WaterSound[3];
		SoundAndEffectTrigger rocks = null;
		Levels.Game game = MusicTests.MusicLevel(() =>
		{
			crate = Body<SoundScript>("Crate", Vector3.zero);
			crate.colissionSound = Clip("thud");
			crate.dragSound = Clip("drag");
			crate.transform.position = new Vector3(3, 3, 0);
			crate.gameObject.AddComponent(typeof(BoxCollider));
			for (int i = 0; i < 3; i++)
			{
				water[i] = Levels.Add<WaterSound>("Water", Vector3.zero);
				water[i].softSplash = Clip("soft");
				water[i].hardSplash = Clip("hard");
			}
			rocks = Levels.Add<SoundAndEffectTrigger>("Rock Trigger", Vector3.zero);
			rocks.TriggerObject = "Rock";
			rocks.forceToTrigger = 20;
			rocks.sound = Clip("boom");
		});
		Metronom metronome = MusicTests.Start(game);
		GameObject ground = GameObject.Find("Ground");
		((ObjectAttributes)ground.AddComponent(typeof(ObjectAttributes))).walkSound = Clip("scrape");
		// Builds a hit on the ground with the given vertical speed and one contact.
		System.Func<float, Collision> hit = v => new Collision { collider = ground.collider, relativeVelocity = new Vector3(0, v, 0), contacts = new[] { new ContactPoint() } };
		crate.SendMessage("OnCollisionEnter", hit(5));
		Levels.Enter(water[0], Body<BoxCollider>("Pebble", new Vector3(0, -5, 0)));
		Levels.Enter(rocks, Body<BoxCollider>("Rock", new Vector3(10, 0, 0)));
		NextEighth(metronome);
		Levels.Frames(1);
		// The first round stays below every threshold: the crate hits at 5, the pebble falls at 5,
		// and the rock moves at 10 against forceToTrigger 20.
		Assert.Empty(OneShots());

		crate.SendMessage("OnCollisionEnter", hit(20));
		Levels.Enter(water[1], Body<BoxCollider>("Stone", new Vector3(0, -20, 0)));
		Levels.Enter(water[2], Body<BoxCollider>("Anvil", new Vector3(0, -60, 0)));
		Levels.Enter(rocks, Body<BoxCollider>("Rock", new Vector3(30, 0, 0)));
		NextEighth(metronome);
		Levels.Frames(1);
		// The second round sounds on the next eighth: the crate's thud plus the ground's scrape,
		// the two faster splashes, and the rock at 30.
		Assert.Equal(new[] { "boom", "hard", "scrape", "soft", "thud" }, OneShots());

		// Max pulls the crate along the ground.
		crate.rigidbody.velocity = new Vector3(10, 0, 0);
		Input.SetButton("Push/Pull", true);
		Levels.Frames(2);
		Assert.True(MusicTests.Sound("drag").isPlaying);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnExtremeJumpDucksTheMusicAndItsHardLandingBringsItBack()
	{
		Levels.NewSession();
		Levels.Game game = MusicTests.MusicLevel(() =>
		{
			MaxSounds sounds = (MaxSounds)Object.FindObjectOfType(typeof(MaxSounds));
			sounds.extJumpUpClip = Clip("up", 3);
			sounds.maxLandHardSound = Clip("landHard", 2);
		});
		NextEighth(MusicTests.Start(game));

		game.max.transform.position = new Vector3(0, 50, 0);
		game.max.rigidbody.velocity = new Vector3(0, 150, 0);
		Levels.Seconds(0.6f);
		Assert.True(MusicTests.Sound("up").isPlaying);
		// The extreme jump plays its clip and lowers the music to 0.3. The hard landing plays its
		// sound and restores 1.
		Assert.Equal(0.3f, MusicTests.Active().volume, 3);

		game.max.transform.position = new Vector3(0, 3, 0);
		game.max.rigidbody.velocity = Vector3.zero;
		Levels.Seconds(0.5f);
		Assert.False(MusicTests.Sound("up").isPlaying);
		Assert.True(MusicTests.Sound("landHard").isPlaying);
		Assert.Equal(1, MusicTests.Active().volume, 3);

		// A level set after the fade, as the mute key sets it, is the one played.
		AudioMixer.Instance.MusicLvl = 0;
		Levels.Frames(1);
		Assert.Equal(0, MusicTests.Active().volume);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ThePenScribblesWhileItDrawsAndMovesAndSoundsItsErasing()
	{
		Levels.NewSession();
		PenDrawingSound sound = null;
		Levels.Game game = new Levels.Game(() =>
		{
			GameObject pen = GameObject.Find("Pen");
			((AudioSource)pen.AddComponent(typeof(AudioSource))).clip = Clip("scribble");
			sound = (PenDrawingSound)pen.AddComponent(typeof(PenDrawingSound));
			sound.zoroCntTresh = 5;
			sound.deleteSound = Clip("erase");
		});
		game.Begin();
		// The pen starts at x -30 and then moves 2 units a frame for five frames with button 0
		// held. The scribble is expected while it moves.
		Levels.MouseTo(new Vector3(-30, 30, 0));
		Levels.Frames(1);
		Input.SetMouseButton(0, true);
		for (int x = -28; x <= -20; x += 2)
		{
			Levels.MouseTo(new Vector3(x, 30, 0));
			Levels.Frames(1);
		}
		Assert.True(sound.audio.isPlaying);
		Levels.Frames(8);
		// After eight frames without moving, the scribble stops.
		Assert.False(sound.audio.isPlaying);
		Input.SetMouseButton(0, false);
		// A right-button stroke erases and plays the erase clip.
		Levels.Stroke(1, new Vector3(-20, 30, 0));
		Assert.True(MusicTests.Sound("erase").isPlaying);
		Assert.Empty(Engine.errors);
	}
}
