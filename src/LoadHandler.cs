/*
 * Keeps a persistent loader in the static instance, shuffles loadScreenArray once in Start, and
 * switches scenes: LoadMenu to build index 1, GotoLoadScreen to the scene named loader, and
 * LoadLevel to levelToLoad.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadHandler : MonoBehaviour 
{
	public static LoadHandler instance;
	public int levelToLoad = 1;
	
	public bool introLoadedFromExtras;

	public int[] loadScreenArray = new int[] { 1, 2, 3, 4, 5, 6, 7 };
	
	public int loadScreenArrayPos;
	
	// Use this for initialization
	void Start () 
	{
		GameObject.DontDestroyOnLoad(this.gameObject);
		instance = this;
		
		// Draws without replacement from this copy, so the shuffled array holds each original
		// value exactly once.
		ArrayList remaining = new ArrayList(this.loadScreenArray);
		
		for (int i = 0; i < this.loadScreenArray.Length; i++) 
		{
			int j = UnityEngine.Random.RandomRange(0, remaining.Count);
			this.loadScreenArray[i] = (int)remaining[j];
			remaining.RemoveAt(j);
		}
		
	}
	
	public static void LoadMenu()
	{
		Application.LoadLevel(1);
	}
	
	public static void GotoLoadScreen()
	{
		Application.LoadLevel("loader");
	}
	
	public void LoadLevel()
	{
		Application.LoadLevel(this.levelToLoad);
	}
	
}
