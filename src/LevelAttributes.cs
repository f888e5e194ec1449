/*
 * Keeps the most recently awakened instance in a static field for GetInstance.
 */
using UnityEngine;

public class LevelAttributes : MonoBehaviour
{
	private static LevelAttributes instance;
	
	public void Awake()
	{
		LevelAttributes.instance = this;
	}
	
	public static LevelAttributes GetInstance()
	{
		return instance;
	}
}
