using UnityEngine;

public class EndscreenButton : MonoBehaviour 
{
	/// <summary>
	/// Base scale; Activate enlarges to 1.2x of it and DeActivate restores it.
	/// </summary>
	public Vector3 origScale;
	MenuContent menuContent;
	public string message;
	public Object messageParams;
	public GameObject messageTarget;
	public ChangeText changeText;
	CopyTextFromParent[] childTextsArr;
	
	bool fadeIn;
	int count;
	int COUNT_TO = 30;
	public bool locked;
	ScaleTween st;

	public AudioClip mouseOverSound;
	public AudioClip mouseClick;
	

	bool mouseOver;
	
	void Start ()
	{
		origScale = transform.localScale;
		st = (ScaleTween)GetComponent(typeof(ScaleTween));
		Component[] copies = GetComponentsInChildren(typeof(CopyTextFromParent));
		childTextsArr = new CopyTextFromParent[copies.Length];
		copies.CopyTo(childTextsArr, 0);
	}
	
	/// <summary>
	/// Only starts the fade: ShowButtons calls it in the frame that activates the button, before
	/// its Start has run. The first step sets the texts almost transparent.
	/// </summary>
	public void FadeIn()
	{
		count = 0;
		fadeIn = true;
	}
	
	void FadeInExec()
	{
		count++;
		
		// Keeps each text's colour and fades only its alpha, as the outline copies differ in colour.
		float alpha = Tween.easeInOutRegular(count, 0, 1, COUNT_TO);
		Color c = changeText.renderer.material.color;
		changeText.renderer.material.color = new Color(c.r, c.g, c.b, alpha);
		for (int i = 0; i < childTextsArr.Length; i++)
		{
			c = childTextsArr[i].renderer.material.color;
			childTextsArr[i].renderer.material.color = new Color(c.r, c.g, c.b, alpha);
		}
		
		if (count >= COUNT_TO)
		{
			count = 0;
			fadeIn = false;
		}
	}
	
	void Update () 
	{
		if(fadeIn)
		{
			FadeInExec();
		}
	}
	
	void OnMouseUp()
	{
		if(mouseClick)
		{
			audio.PlayOneShot(mouseClick);
		}
	}

	void OnMouseOver()
	{
		// Runs once per hover; OnMouseExit clears the flag.
		if(mouseOver) return;
		
		Debug.Log("OnMouseOver= " + name);
		GameHandler.instance.elf.ActivateButton(this);
		if(mouseOverSound != null && !audio.isPlaying && !mouseOver)
		{
			audio.clip = mouseOverSound;
			audio.Play();
		}
		mouseOver = true;
	}
	
	void OnMouseExit()
	{
		mouseOver = false;
	}
	
	public void Activate()
	{
		// Without a ScaleTween both highlight calls do nothing.
		if(st == null) return;
		transform.localScale = origScale * 1.2f;
		// A running tween is not restarted; only the scale is set.
		if(st.complete)
		{
			st.startScale = origScale;
			st.targetScale = transform.localScale;
			st.StartTween();
		}
	}
	
	public void DeActivate()
	{
		if(st == null) return;
		st.StopTween();
		transform.localScale = origScale;
	}
}
