/*
 * Shows its first child graphic when ShowHint is called and hides it again after hideAfterSecs
 * through Tools.Invoke; Start hides the graphic first.
 */
using UnityEngine;

public class GoboHint : MonoBehaviour 
{

	GameObject hintGfx;
	public float hideAfterSecs;
	// Use this for initialization
	void Start () 
	{
		hintGfx = transform.GetChild(0).gameObject;
		hintGfx.active = false;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ShowHint()
	{
		Debug.Log("SHOW HINT " + Time.realtimeSinceStartup);
		hintGfx.active = true;
		Tools.Invoke("HideHint", hideAfterSecs,gameObject);
	}

	public void HideHint()
	{
		hintGfx.active = false;
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
