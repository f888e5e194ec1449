using UnityEngine;

/// <summary>
/// The monster's ink theft: the hero entering its trigger loses the ink taken since the last
/// checkpoint.
/// </summary>
public class MonsterStealingInkScript : MonoBehaviour
{
	void Start()
	{
		GameHandler.instance.monsterStealingInk = this;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.penScript.HandleMosterStealing();
		}
	}
}
