/*
 * Each frame scales the texture horizontally by the parent TheMonster's dir; a negative value
 * mirrors it.
 */
using UnityEngine;

public class ChangePauseDirMonster : MonoBehaviour 
{
	TheMonster monster;

	void Start () 
	{
		monster = (TheMonster) transform.parent.GetComponent( typeof( TheMonster ) );	
	}

	void Update () 
	{
		renderer.material.SetTextureScale ("_MainTex", new Vector2 (monster.dir, 1));
	}
}
