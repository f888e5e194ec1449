/*
 * Checks the level music: the metronome against the playing loop, the handover between looper
 * players at a loop's end, the pause music, the end-of-level fade, and trigger loops that start on
 * even measures. MusicLevel builds a game level with SoundRig and three eight-second clips. Start
 * begins play and waits until the metronome reports music. Active and Sound find sources by looper
 * player and by clip name, and the sound tests reuse these helpers.
 */
using UnityEngine;
using Xunit;

public class MusicTests
{
	// Loops of four measures at 120 bpm: two seconds a measure, a quarter second an eighth.
	static readonly AudioClip loopA = new AudioClip("loopA", 8), loopB = new AudioClip("loopB", 8), pause = new AudioClip("pause", 8);

	/// <summary>A game level with the sound controller (metronome, mixer, looper) and the microphone.</summary>
	internal static Levels.Game MusicLevel(System.Action extra = null)
	{
		return new Levels.Game(() =>
		{
			// SoundRig sets its own loop clip; it is replaced here by loopA.
			MusicLooperWii looper = Levels.SoundRig();
			looper.musicLoop = loopA;
			looper.secondaryMusicLoop = loopB;
			looper.pauseMusik = pause;
			if (extra != null)
				extra();
		});
	}

	/// <summary>Begins play and waits for the music; the metronome.</summary>
	internal static Metronom Start(Levels.Game game)
	{
		game.Begin();
		// Begin has already left the start screen. This waits up to 3000 frames for the music to
		// start.
		Levels.Until(() => Metronom.getInstance().musicPlay);
		return Metronom.getInstance();
	}

	internal static AudioSource Active()
	{
		MusicLooperWii looper = (MusicLooperWii)Object.FindObjectOfType(typeof(MusicLooperWii));
		return looper.musicPlayers[looper.activePlayer].audio;
	}

	/// <summary>The source in the scene that holds the clip of that name.</summary>
	internal static AudioSource Sound(string clip)
	{
		// Returns the first source whose clip has that name, or null if none does.
		return (AudioSource)System.Array.Find(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip != null && ((AudioSource)s).clip.name == clip);
	}

	[Fact]
	public void TheMetronomeCountsEighthsFromTheMusicAndTheLoopsSwapAtTheLoopsEnd()
	{
		Levels.NewSession();
		Metronom metronome = Start(MusicLevel());

		Levels.Seconds(3.1f);
		AudioSource active = Active();
		// At a quarter second per eighth, a source time of 3.1 s is 12 eighths. That must read as
		// measure 1 with counter 4, since 1 * 8 + 4 = 12.
		Assert.Equal((int)(active.time / 0.25f), metronome.measure * 8 + metronome.beatSub8Counter);
		Assert.Equal(1, active.volume, 3);

		AudioClip playing = active.clip;
		// Measure 0 comes back when the eight-second loop ends. The other player is then expected
		// to take over with another clip, starting nearly silent and reaching full volume within
		// 30 frames while the old one stops.
		Levels.Until(() => metronome.measure == 0);
		Assert.NotSame(active, Active());
		Assert.NotSame(playing, Active().clip);
		Assert.InRange(Active().volume, 0, 0.1f);
		Levels.Frames(30);
		Assert.False(active.isPlaying);
		Assert.True(Active().isPlaying);
		Assert.Equal(1, Active().volume, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FrozenPlayHasThePauseMusicAndTheLevelsEndFadesTheMusicOut()
	{
		Levels.NewSession();
		Start(MusicLevel());
		Levels.Seconds(0.5f);

		Levels.Press("Pause");
		// Pausing mutes the loop and plays the pause clip at half volume. Unpausing reverses both.
		Assert.Equal(0, Active().volume);
		Assert.True(Sound("pause").isPlaying && Sound("pause").volume == 0.5f);
		Levels.Press("Pause");
		Assert.Equal(1, Active().volume, 3);
		Assert.Equal(0, Sound("pause").volume);

		// The end-level message starts the fade. The test expects about half volume after 0.5 s
		// and silence by 1.5 s.
		Message.Instance.Send("endlevelFeedback", "HandleShowEndlevelFeedback", null);
		Levels.Seconds(0.5f);
		Assert.InRange(Active().volume, 0.4f, 0.6f);
		Levels.Seconds(1);
		Assert.Equal(0, Active().volume, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ATriggerQueuesItsLoopForTheNextEvenMeasure()
	{
		Levels.NewSession();
		MusicTriggerWii trigger = null;
		Levels.Game game = MusicLevel(() =>
		{
			trigger = Levels.Add<MusicTriggerWii>("Music Trigger", Vector3.zero);
			trigger.changeToLoop = new AudioClip("loopC", 8);
		});
		Metronom metronome = Start(game);
		MusicLooperWii looper = (MusicLooperWii)Object.FindObjectOfType(typeof(MusicLooperWii));
		Levels.Seconds(0.5f);

		// A trigger entered by the ground leaves the looper's area at 0. Only Max's entry sets it
		// to 1.
		Levels.Enter(trigger, GameObject.Find("Ground").transform);
		Assert.Equal(0, looper.tempLoopArea);
		Levels.Enter(trigger, game.max);
		Assert.Equal(1, looper.tempLoopArea);
		Levels.Until(() => metronome.measure == 1);
		// At measure 1 the looper holds loopB. The trigger's clip takes over at measure 2, the
		// next even measure.
		Assert.Same(loopB, looper.musicLoop);
		Levels.Until(() => metronome.measure == 2);
		Assert.Same(trigger.changeToLoop, looper.musicLoop);
		Assert.Same(trigger.changeToLoop, Active().clip);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheLayeredLooperSwitchesAreaAndLayersOnAnEvenMeasure()
	{
		Levels.NewSession();
		MusicLooper layers = null;
		MusicTrigger trigger = null;
		Levels.Game game = MusicLevel(() =>
		{
			layers = Levels.Add<MusicLooper>("layers", Vector3.zero);
			layers.transform.parent = GameObject.Find("soundController").transform;
			layers.pauseMusik = new AudioClip("layerPause", 8);
			foreach (string layer in new[] { "bas", "melodi", "mid1", "mid2", "tromme" })
				typeof(MusicLooper).GetField(layer).SetValue(layers, new[] { new AudioClip(layer + "1", 8), new AudioClip(layer + "2", 8) });
			trigger = Levels.Add<MusicTrigger>("Layer Trigger", Vector3.zero);
			trigger.LoopArea = 1;
			trigger.basOn = false;
		});
		Metronom metronome = Start(game);
		Levels.Seconds(0.5f);
		// The second mid layer of area 0 plays from the start, but silent.
		Assert.True(Sound("mid21").isPlaying);
		Assert.Equal(0, Sound("mid21").volume);

		Levels.Enter(trigger, game.max);
		Levels.Until(() => metronome.measure == 1);
		// At measure 1 the area is still 0. The switch is awaited on an even measure.
		Assert.Equal(0, layers.loopArea);
		Levels.Until(() => layers.loopArea == 1 && metronome.beatSub8Counter == 1);
		Assert.True(Sound("melodi2").isPlaying && Sound("tromme2").isPlaying && Sound("mid12").isPlaying && Sound("mid22").isPlaying);
		// In area 1 every layer but bas plays, because the trigger has basOn off, and the area 0
		// layer stops.
		Assert.False(Sound("bas2").isPlaying || Sound("mid21").isPlaying);

		// Running for 0.3 s brings the mid2 layer to full volume.
		Input.SetAxis("Horizontal", 1);
		Levels.Seconds(0.3f);
		Assert.Equal(1, Sound("mid22").volume);

		Levels.Press("Pause");
		Assert.True(Sound("layerPause").isPlaying && Sound("layerPause").volume == 0.5f);
		Assert.Empty(Engine.errors);
	}
}
