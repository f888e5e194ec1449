using UnityEngine;

/// <summary>
/// Stand-in monster that only holds its facing: 1 faces right, -1 faces left.
/// </summary>
public class MonsterDummyScript : MonoBehaviour
{
	public int dir = -1;
}
