/*
 * Each frame scales this renderer's texture horizontally by the parent MonsterDummyScript's dir,
 * so a negative dir mirrors the sprite.
 */
using UnityEngine;

public class ChangePauseDirMonsterDummy : MonoBehaviour 
{
	MonsterDummyScript monster;

	void Start () 
	{
		monster = (MonsterDummyScript) transform.parent.GetComponent( typeof( MonsterDummyScript ) );	
	}

	void Update () 
	{
		renderer.material.SetTextureScale ("_MainTex", new Vector2 (monster.dir, 1));
	}
}
