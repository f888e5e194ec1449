using UnityEngine;

/// <summary>
/// Ink pickup: the hero touching it refills the pen and scores a pickup or, when it is a secret,
/// counts that secret. Then it is gone.
/// </summary>
public class InkPowerUp : MonoBehaviour
{
	public float inkAmount = 10;
	public bool movePen = false;
	public bool isSecret = false;
	
	/// <summary>
	/// Ids start at 1: the save drops id 0.
	/// </summary>
	public int secretId = 1;
	
	private bool taken = false;
	
	void OnTriggerEnter(Collider other)
	{
		if (taken) return;
		
		if (other.gameObject == GameHandler.instance.max)
		{
			taken = true;
			
			if (isSecret)
			{
				Score score = GameHandler.instance.score;
				score.secretsNameArr.Add(secretId);
				score.secrets++;
			} else {
				GameHandler.instance.penScript.ReplenishInkFromPickup(inkAmount, movePen);
				GameHandler.instance.penScript.AdjustScore(1);
			}
			
			Destroy(gameObject);
		}
	}
}
