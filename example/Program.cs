using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the game's start: registers the levels, builds the first scene,
/// keeps the save in a file in the working folder and runs frames until the menu has loaded.
/// </summary>
public static class Program
{
	public static void Main()
	{
		PlayerPrefs.FilePath = "save.prefs";
		RegisterLevels();
		Application.LoadLevel(0);
		while (Application.loadedLevel != 1)
			Engine.Frame();
		Console.WriteLine("Menu loaded after " + Time.realtimeSinceStartup.ToString("0.0") + " s");
	}

	/// <summary>Build order: the start scene, the menu, levels 1 to 15, the outro, then the loader.</summary>
	public static void RegisterLevels()
	{
		Engine.RegisterLevel("start", BuildStartScene);
		Engine.RegisterLevel("menu", null);
		for (int level = 1; level <= 15; level++)
			Engine.RegisterLevel("level" + level, null);
		Engine.RegisterLevel("OutroPc", null);
		Engine.RegisterLevel("loader", null);
	}

	static void BuildStartScene()
	{
		new GameObject("Tools", typeof(Tools));
		StartGame start = (StartGame)new GameObject("StartGame").AddComponent(typeof(StartGame));
		start.trans = BuildTransition();
	}

	/// <summary>The start scene's Transition: its panel is child 0, its dummy loader sits under its camera.</summary>
	public static Transition BuildTransition()
	{
		GameObject transition = new GameObject("Transition");
		new GameObject("Panel").transform.parent = transition.transform;
		GameObject camera = new GameObject("Transition Camera", typeof(Camera));
		camera.transform.parent = transition.transform;
		GameObject dummyLoader = new GameObject("Dummy Loader", typeof(MeshRenderer));
		dummyLoader.transform.parent = camera.transform;
		Transition trans = (Transition)transition.AddComponent(typeof(Transition));
		trans.dummyLoader = dummyLoader;
		return trans;
	}
}
