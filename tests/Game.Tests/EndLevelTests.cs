/*
 * Plays a level to its end zone and checks the results screen. It covers the counted-up time,
 * pickups and secrets, the medal, what gets saved, the popups queued behind Continue, and which
 * scene each button loads. Results registers the scene list around the level and builds the screen
 * under the camera in the level's setup. It then loads the level by build index and waits for the
 * handler before Begin. SaveHandler slots are filled beforehand, so best times and unlocks have
 * something to compare with.
 */
using System;
using UnityEngine;
using Xunit;

public class EndLevelTests
{
	// Level n at build index n + 1, after the start scene and the menu, with the loader last; the
	// start scene's transition and load handler outlive it. The results screen hangs on the camera.
	class Results
	{
		public Levels.Game game;
		public EndLevelFeedback elf;
		public EndTrigger end;
		public ChangeText time, pickups, secrets, speedRun;
		/// <summary>
		/// Build index of the loader scene.
		/// </summary>
		public int loader;

		public Results(int level, Action extra)
		{
			Engine.RegisterLevel("start", null);
			Engine.RegisterLevel("menu", null);
			// Scenes register in build order: start at 0, menu at 1, then levels 1 to level - 1.
			for (int i = 1; i < level; i++)
				Engine.RegisterLevel("level" + i, null);
			game = new Levels.Game(() =>
			{
				elf = Levels.Add<EndLevelFeedback>("Results", Vector3.zero);
				Transform root = elf.transform;
				root.parent = GameObject.Find("Main Camera").transform;
				root.localPosition = new Vector3(0, 0, 50);
				Child("EndLevelFeedback", root);
				elf.title = Text("Title", root);
				time = Text("TimeScore", root);
				pickups = Text("PickupsScore", root);
				secrets = Text("SecretsScore", root);
				speedRun = Text("SpeedRunTime", root);
				elf.medal = (AlphaTween)Child("Medal", root, typeof(MeshRenderer), typeof(AlphaTween)).GetComponent(typeof(AlphaTween));
				elf.medal.targetAlpha = elf.medal.duration = 1;
				elf.smallMedal = Child("Small Medal", root, typeof(MeshRenderer));
				elf.stage1 = Child("Stage 1", root);
				elf.stage2 = Child("Stage 2", root);
				elf.stage2text = (Label)Text("Stage 2 Text", elf.stage2.transform).gameObject.AddComponent(typeof(Label));
				elf.tryAgainBtn = Button("Retry", root, -10);
				elf.nxtLvlBtn = Button("Continue", root, 0);
				elf.menuBtn = Button("Menu", root, 10);
				end = (EndTrigger)Child("End Zone", null, typeof(BoxCollider), typeof(EndTrigger)).GetComponent(typeof(EndTrigger));
				Child("Load Screen", null, typeof(MeshRenderer), typeof(LoadScreen));
				extra();
			});
			Engine.RegisterLevel("level" + (level + 1), null);
			Engine.RegisterLevel("loader", null);
			// The next level sits at level + 2 and the loader after it. For level 5 that puts
			// level 6 at 7 and the loader at 8.
			loader = level + 3;

			new GameObject("LoadHandler", typeof(LoadHandler));
			Program.BuildTransition();

			// The level's own build index is level + 1. Begin waits until the handler reports
			// inGame.
			Application.LoadLevel(level + 1);
			Levels.Until(() => game.handler && game.handler.inGame);
			game.Begin();
		}

		static GameObject Child(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		static ChangeText Text(string name, Transform parent)
		{
			return (ChangeText)Child(name, parent, typeof(TextMesh), typeof(MeshRenderer), typeof(ChangeText)).GetComponent(typeof(ChangeText));
		}

		static EndscreenButton Button(string name, Transform parent, float x)
		{
			GameObject go = Child(name, parent, typeof(BoxCollider), typeof(ScaleTween));
			go.transform.localPosition = new Vector3(x, -10, 0);
			((BoxCollider)go.collider).size = new Vector3(6, 3, 1);
			ScaleTween tween = (ScaleTween)go.GetComponent(typeof(ScaleTween));
			tween.playOnStart = false;
			tween.duration = 0.2f;
			EndscreenButton button = (EndscreenButton)go.AddComponent(typeof(EndscreenButton));
			button.changeText = Text(name + " Text", go.transform);
			return button;
		}

		public bool Shown(EndscreenButton button)
		{
			// A button counts as shown when its object is active.
			return button.gameObject.active;
		}

		public void Click(EndscreenButton button)
		{
			// Hovers for two frames before pressing, then holds the button one frame and releases.
			Levels.MouseTo(button.transform.position);
			Levels.Frames(2);
			Input.SetMouseButton(0, true);
			Levels.Frames(1);
			Input.SetMouseButton(0, false);
			Levels.Frames(1);
		}
	}

	static InkPowerUp Pickup(bool secret, int id)
	{
		InkPowerUp pickup = Levels.Add<InkPowerUp>("Pickup", Vector3.zero);
		pickup.isSecret = secret;
		pickup.secretId = id;
		return pickup;
	}

	[Fact]
	public void ASpeedRunCountsUpEarnsTheMedalIsSavedAndQueuesItsPopups()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		for (int level = 1; level <= 4; level++)
			save.SaveGame(level, 30, 5, new int[0]);
		save.SaveGame(5, 110, 1, new int[] { 1 });
		InkPowerUp pickup = null, secret = null;
		Results r = new Results(5, () =>
		{
			pickup = Pickup(false, 0);
			Pickup(false, 0);
			secret = Pickup(true, 2);
			Pickup(true, 1);
		});
		// The speed-run target shows as soon as the level starts.
		Assert.Equal("1:45", r.speedRun.text);
		Levels.Enter(pickup);
		Levels.Enter(secret);
		Levels.Seconds(3);
		Levels.Enter(r.end);

		// Three seconds of play: the time since the level start less the time before play, rounded up.
		Levels.Until(() => r.time.text == "0:04");
		Assert.Equal("0/2", r.pickups.text);
		// Pickups count up one step at a time, and secrets stay at 0/2 until then.
		Levels.Until(() => r.pickups.text == "1/2");
		Assert.Equal("0/2", r.secrets.text);
		Levels.Until(() => r.Shown(r.elf.nxtLvlBtn));
		Assert.Equal("1/2", r.secrets.text);
		Assert.Equal(1, r.elf.medal.renderer.material.color.a, 3);
		Assert.False(r.elf.smallMedal.renderer.enabled);
		Assert.False(r.speedRun);
		// The 4-second run replaces the saved best of 110.
		Assert.Equal(4, save.GetLevelData(5).bestTime);
		// The secret found now (2) is added to the one already saved (1).
		Assert.Equal(new int[] { 1, 2 }, save.GetLevelData(5).secretsArr);

		// The new best time and the speed mode wait behind Continue, before Retry and Menu.
		Assert.False(r.Shown(r.elf.tryAgainBtn) || r.Shown(r.elf.menuBtn));
		r.Click(r.elf.nxtLvlBtn);
		Assert.Equal(Consts.newBestTime[0], r.elf.stage2text.changeText.text);
		// The first click removes stage1 and shows the best-time popup.
		Assert.False(r.elf.stage1);
		r.Click(r.elf.nxtLvlBtn);
		Assert.Equal(Tools.MakeMultiline(Consts.congratulationsSpeedModeUnlocked[0], 45), r.elf.stage2text.changeText.text);
		Assert.True(r.Shown(r.elf.tryAgainBtn) && r.Shown(r.elf.menuBtn));

		r.Click(r.elf.nxtLvlBtn);
		Levels.Until(() => Application.loadedLevel == r.loader, 200);
		// Continue from level 5 asks the loader for build index 7, which is level 6.
		Assert.Equal(7, LoadHandler.instance.levelToLoad);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASlowerRunHasNoMedalNorNewBestAndRetryReloads()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		save.SaveGame(1, 90, 0, new int[0]);
		Results r = new Results(1, () => Pickup(false, 0));
		Levels.Seconds(60);
		Levels.Enter(r.end);

		// Nothing picked up and no secrets: all three buttons come at once, with no popup.
		Levels.Until(() => r.Shown(r.elf.tryAgainBtn) && r.Shown(r.elf.menuBtn));
		Assert.Equal("1:01", r.time.text);
		Assert.Equal("0/1", r.pickups.text);
		// With no medal earned, the small medal shows and the speed-run target stays.
		Assert.True(r.elf.smallMedal.renderer.enabled);
		Assert.Equal("1:00", r.speedRun.text);
		// 61 seconds replaces the saved 90.
		Assert.Equal(61, save.GetLevelData(1).bestTime);

		r.Click(r.elf.tryAgainBtn);
		Levels.Until(() => Application.loadedLevel == r.loader, 200);
		// Retry asks for build index 2, which is level 1 itself.
		Assert.Equal(2, LoadHandler.instance.levelToLoad);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACheatedRunIsNotSavedAndMenuLeaves()
	{
		Levels.NewSession();
		SaveHandler save = Levels.StartSave();
		InkPowerUp pickup = null;
		Results r = new Results(1, () => pickup = Pickup(false, 0));
		// Typing the cheat code marks the run, so slot 1 stays empty at the end.
		Input.Type(CheatCodeChecker.fullInkCheatCode);
		Levels.Enter(pickup);
		Levels.Enter(r.end);

		// All pickups taken hold the count two seconds.
		Levels.Until(() => r.pickups.text == "1/1");
		Levels.Seconds(1.5f);
		Assert.False(r.Shown(r.elf.nxtLvlBtn));
		Levels.Until(() => r.Shown(r.elf.nxtLvlBtn));
		// Menu stays hidden until the not-saved popup has been shown.
		Assert.False(r.Shown(r.elf.menuBtn));
		Assert.True(save.IsSlotEmpty(1));
		r.Click(r.elf.nxtLvlBtn);
		Assert.Equal(Consts.achievementsNotSavedWhileCheating[0], r.elf.stage2text.changeText.text);

		r.Click(r.elf.menuBtn);
		// Menu loads build index 1, the menu scene.
		Levels.Until(() => Application.loadedLevel == 1, 200);
		Assert.Empty(Engine.errors);
	}
}
