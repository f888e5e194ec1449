using System;
using UnityEngine;
using Xunit;

public class LevelLoadTests
{
	static Material[] pictures;
	static LevelLoader loader;
	static int loaderVisits;

	/// <summary>
	/// Build order: an empty start scene, the menu, two game levels (each holds the load screen
	/// that covers it while it starts), then the loader scene. The Transition and the LoadHandler
	/// stand as the start scene leaves them, and the first game level is loaded.
	/// </summary>
	static Levels.Game[] Build()
	{
		pictures = Array.ConvertAll(new int[8], i => new Material());
		loaderVisits = 0;
		Engine.RegisterLevel("start", null);
		Engine.RegisterLevel("menu", null);
		// Each Levels.Game registers its level next and loads the empty start scene.
		Action loadScreen = () => new GameObject("Load Screen", typeof(MeshRenderer), typeof(LoadScreen));
		Levels.Game[] games = { new Levels.Game(loadScreen), new Levels.Game(loadScreen) };
		Engine.RegisterLevel("loader", () =>
		{
			loaderVisits++;
			GameObject text = new GameObject("Loading", typeof(TextMesh), typeof(ChangeText));
			loader = Levels.Add<LevelLoader>("Loader", Vector3.zero);
			loader.mr = (MeshRenderer)loader.gameObject.AddComponent(typeof(MeshRenderer));
			loader.mr.sharedMaterials = (Material[])pictures.Clone();
			loader.loadingText = (ChangeText)text.GetComponent(typeof(ChangeText));
		});

		Program.BuildTransition();
		new GameObject("LoadHandler", typeof(LoadHandler));
		Levels.Frames(1);

		Application.LoadLevel(2);
		Levels.Until(() => games[0].handler && games[0].handler.inGame);
		return games;
	}

	static Material Shown()
	{
		return pictures[LoadHandler.instance.loadScreenArray[LoadHandler.instance.loadScreenArrayPos]];
	}

	[Fact]
	public void NextLevelGoesThroughTheLoaderAndItsPictureToTheNextLevel()
	{
		Levels.NewSession();
		Levels.Game[] games = Build();
		Transition transition = Transition.instance;
		LoadHandler handler = LoadHandler.instance;
		int[] sorted = (int[])handler.loadScreenArray.Clone();
		Array.Sort(sorted);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, sorted);

		games[0].handler.NextLevel();
		Levels.Until(() => Application.loadedLevel == 4);
		Levels.Frames(1);
		Assert.Equal(1, handler.loadScreenArrayPos);
		Assert.Same(Shown(), loader.mr.material);
		Assert.Equal(Consts.loading[0], loader.loadingText.text);

		Levels.Until(() => Application.loadedLevel == 3 && games[1].handler.inGame);
		Assert.Same(transition, Transition.instance);
		Assert.Same(handler, LoadHandler.instance);
		Assert.Same(games[1].handler, GameHandler.instance);
		Assert.False(transition.dummyLoader.transform.parent.camera.enabled);
		Assert.Empty(Engine.errors);

		// In the example's build order the level after the last one, which Continue loads, is the
		// outro that EndLevelFeedback names, not the loader.
		Levels.NewSession();
		Program.RegisterLevels();
		Application.LoadLevel("level15");
		Levels.Frames(1);
		int next = Application.loadedLevel + 1;
		Application.LoadLevel("OutroPc");
		Levels.Frames(1);
		Assert.Equal(next, Application.loadedLevel);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RetryReloadsTheLevelWithTheNextPictureAndMenuSkipsTheLoader()
	{
		Levels.NewSession();
		Levels.Game[] games = Build();
		GameHandler first = games[0].handler;
		LoadHandler.instance.loadScreenArrayPos = 6;

		first.RetryLevel();
		Levels.Until(() => Application.loadedLevel == 4);
		Levels.Frames(1);
		Assert.Equal(0, LoadHandler.instance.loadScreenArrayPos);
		Assert.Same(Shown(), loader.mr.material);
		Levels.Until(() => Application.loadedLevel == 2 && games[0].handler.inGame);
		Assert.NotSame(first, games[0].handler);

		games[0].handler.CleanLevel();
		Levels.Until(() => Application.loadedLevel == 1);
		Assert.Equal(1, loaderVisits);
		Assert.Null(GameHandler.instance);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.errors);

		// A menu that holds a load screen drops it once the transition has slid in.
		Levels.NewSession();
		Engine.RegisterLevel("start", null);
		Levels.Game menu = new Levels.Game(() => new GameObject("Load Screen", typeof(LoadScreen)));
		Program.BuildTransition();
		Application.LoadLevel(1);
		Levels.Until(() => menu.handler && menu.handler.inGame);
		Assert.Null(GameObject.FindObjectOfType(typeof(LoadScreen)));
		Assert.Empty(Engine.errors);
	}
}
