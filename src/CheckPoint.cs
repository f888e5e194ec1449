using UnityEngine;

/// <summary>
/// A checkpoint: once Max passes it he respawns here, the monster's theft takes only the ink
/// picked up after it, and ink flies from the pen to its screen mark.
/// </summary>
public class CheckPoint : MonoBehaviour
{
	public GameObject inkEffect;
	
	private bool reached = false;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == GameHandler.instance.max)
		{
			Reach();
		}
	}
	
	public void Reach()
	{
		if (reached) return;
		reached = true;
		
		GameHandler handler = GameHandler.instance;
		handler.spawnPoint = transform.position;
		handler.checkPointMade = true;
		handler.penScript.CheckPointReached();
		Instantiate(inkEffect, handler.penScript.penPosition + handler.penScript.penEnd.transform.localPosition, Quaternion.identity);
	}
}
