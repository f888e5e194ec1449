using UnityEngine;

/// <summary>
/// The monster's ink theft: the hero entering its trigger loses the ink taken since the last
/// checkpoint.
/// </summary>
public class MonsterStealingInkScript : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.penScript.HandleMosterStealing();
		}
	}
}
