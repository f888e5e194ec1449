/*
 * Counts the HUD score up from fromInt to toInt one step per delay seconds, updating the text and
 * bulb light, and removes itself when the two meet.
 */
using UnityEngine;

public class TweenScore : MonoBehaviour 
{
	private float startTime;
	public float delay ;
	public int fromInt;
	public int toInt;
	public Hud hud;
	
	float beginLight;
	float removeLightPerCount;
	
	bool firstRun = true;

	void Start()
	{
		// Real time keeps the count running even when the game's time scale is 0.
		startTime = Time.realtimeSinceStartup;
		hud = GameHandler.instance.score.hud;
		beginLight = hud.lightInBulp;
	}

	void Update()
	{
		if(toInt - fromInt == 0)
		{
			Destroy(this);
			return;
		}
		
		if(firstRun) 
		{
			firstRun = false;
		}
		
		float current = Time.realtimeSinceStartup;

		if(current >= startTime + delay)
		{
			// Restarted from the current time, so 5 steps with a 0.1 s delay take at least 0.5 s.
			startTime = Time.realtimeSinceStartup;
			fromInt ++;
			hud.text = fromInt + "/" + GameHandler.instance.score.maxScore;
			hud.SetLight((float)fromInt / (float)GameHandler.instance.score.maxScore);
			
			if(fromInt == toInt)Destroy(this);
		}
	}
	
	/// <summary>
	/// Skips the count: shows the final score, turns the light off and removes the tween.
	/// </summary>
	public void SetPickupsAndDestroy()
	{
		hud.text = GameHandler.instance.score.score + "/" + GameHandler.instance.score.maxScore;
		hud.SetLight(0);
		Destroy(this);
	}
}
