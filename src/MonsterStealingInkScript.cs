using UnityEngine;

/// <summary>
/// The monster's ink theft: the hero entering its trigger loses the ink taken since the last
/// checkpoint, which flies from the pen to its screen mark.
/// </summary>
public class MonsterStealingInkScript : MonoBehaviour
{
	public GameObject inkEffect;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.penScript.HandleMosterStealing();
			Instantiate(inkEffect);
		}
	}
}
