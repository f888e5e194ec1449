/*
 * Runs a scene transition with one persistent, scene-spanning instance by moving its first child
 * along local z. TransIn starts it at z 10 and shrinks it each frame until it passes 0.1, then
 * hides it; TransOut starts it at 0.1 and grows it until it passes 10, leaving it shown. Both fire
 * the optional SendMessage callback on completion. The overloads without arguments clear
 * callBackGo, so a callback from an earlier call doesn't fire.
 */
using UnityEngine;

public class Transition : MonoBehaviour 
{
	float duration;
	public Transform t;
	public static Transition instance;
	private bool isIn = false;
	Vector3 inPos;
	Vector3 outPos;
	private bool complete;
	private float startTime;
	public GameObject dummyLoader;
	private string callBackMethod;
	private GameObject callBackGo;

	public void Awake()
	{
		// The most recently awakened Transition becomes the instance.
		instance = this;
		DontDestroyOnLoad(gameObject);
		t = transform.GetChild(0);
		complete = true;
		inPos = new Vector3(0, 0, 10);
		outPos = new Vector3(0, 0, 0.1f);
	}
	
	public void TransIn(string callMethod, GameObject g)
	{
		dummyLoader.active = true;
		instance.dummyLoader.transform.parent.camera.enabled = true;
		t.gameObject.SetActiveRecursively(true);
		callBackMethod = callMethod;
		callBackGo = g;
		startTime = Time.realtimeSinceStartup;
		complete = false;
		isIn = true;
		t.transform.localPosition = inPos;
		t.gameObject.SetActiveRecursively(true);

	}

	public void TransIn()
	{
		dummyLoader.active = true;
		instance.dummyLoader.transform.parent.camera.enabled = true;
		t.gameObject.SetActiveRecursively(true);
		callBackGo = null;
		startTime = Time.realtimeSinceStartup;
		complete = false;
		isIn = true;
		t.transform.localPosition = inPos;
		t.gameObject.SetActiveRecursively(true);
	}

	public void TransOut()
	{
		dummyLoader.active = true;
		instance.dummyLoader.transform.parent.camera.enabled = true;
		t.gameObject.SetActiveRecursively(true);
		callBackGo = null;
		startTime = Time.realtimeSinceStartup;
		complete = false;
		isIn = false;
		t.gameObject.SetActiveRecursively(true);
		t.transform.localPosition = outPos;
	}

	public void TransOut(string callMethod, GameObject g)
	{
		dummyLoader.active = true;
		instance.dummyLoader.transform.parent.camera.enabled = true;
		t.gameObject.SetActiveRecursively(true);
		callBackMethod = callMethod;
		callBackGo = g;
		startTime = Time.realtimeSinceStartup;
		complete = false;
		isIn = false;
		t.gameObject.SetActiveRecursively(true);
		t.transform.localPosition = outPos;
	}
	
	void Update()
	{
		if(complete) return;

		if(isIn)
		{
			// Per-frame, not timed: going from 10 to below 0.1 by ×0.8 takes 21 frames.
			t.transform.localPosition *= 0.8f;
			
			if(t.transform.localPosition.z < outPos.z)
			{
				complete = true; 
				// SendMessage's default options require a receiver for callBackMethod on the
				// target.
				if(callBackGo != null) callBackGo.SendMessage(callBackMethod);	
				t.gameObject.SetActiveRecursively(false);
			}
		}else
		{
			// From 0.1 to beyond 10 by ×1.3 takes 18 frames; the child stays active afterwards.
			t.transform.localPosition *= 1.3f;
			
			if(t.transform.localPosition.z > inPos.z)
			{
				complete = true; 
				if(callBackGo != null) callBackGo.SendMessage(callBackMethod);	
			}
		}
	}
}
