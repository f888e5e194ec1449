using UnityEngine;
using System.Collections;

/// <summary>
/// Pickups and secrets taken in the level against the level's totals; the pickup count is shown
/// on the Hud.
/// </summary>
public class Score : MonoBehaviour
{
	public float score;
	public int maxScore;
	public int secrets;
	public int maxSecrets;
	public ArrayList secretsNameArr = new ArrayList();
	public Hud hud;
	
	/// <summary>
	/// Checkpoints in level order, visited one after another by the checkpoint cheat.
	/// </summary>
	public CheckPoint[] checkPoints = new CheckPoint[0];
	
	/// <summary>
	/// Seconds between the HUD's count steps.
	/// </summary>
	public float countDelay = 0.1f;
	
	private int nextCheckPoint = 0;
	private bool counted = false;
	
	public void Init()
	{
		// GameHandler calls Init again whenever it searches the scene; the level is counted once.
		if (counted) return;
		counted = true;
		
		Object[] pickups = GameObject.FindSceneObjectsOfType(typeof(InkPowerUp));
		
		for (int i = 0; i < pickups.Length; i++)
		{
			if (((InkPowerUp) pickups[i]).isSecret)
			{
				maxSecrets++;
			} else {
				maxScore++;
			}
		}
		
		hud = (Hud) GameObject.FindObjectOfType(typeof(Hud));
		
		Message.Instance.Listen("score", this);
	}
	
	public void AddToScore(float amount)
	{
		// Each call counts the HUD on from the old score to the new one.
		TweenScore tweenScore = (TweenScore) gameObject.AddComponent(typeof(TweenScore));
		tweenScore.fromInt = (int) score;
		
		score += amount;
		
		tweenScore.toInt = (int) score;
		tweenScore.delay = countDelay;
	}
	
	public void GotoNextCheckPoint()
	{
		if (nextCheckPoint >= checkPoints.Length) return;
		
		CheckPoint checkPoint = checkPoints[nextCheckPoint];
		nextCheckPoint++;
		
		GameHandler.instance.max.transform.position = checkPoint.transform.position;
		checkPoint.Reach();
	}
}
