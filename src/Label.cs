using UnityEngine;

/// <summary>
/// A text that can be hidden and faded in; the fade counts frames, as Progressbar's does.
/// </summary>
public class Label : MonoBehaviour
{
	public ChangeText changeText;
	
	private bool fadeIn;
	private int count;
	private int COUNT_TO = 30;
	
	void Awake()
	{
		if (changeText == null) changeText = (ChangeText) GetComponent(typeof(ChangeText));
	}
	
	void Update()
	{
		if (fadeIn) FadeInExec();
	}
	
	private void FadeInExec()
	{
		count++;
		
		SetAlpha(Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		
		if (count >= COUNT_TO)
		{
			count = 0;
			fadeIn = false;
		}
	}
	
	public void FadeIn()
	{
		SetAlpha(0);
		count = 0;
		fadeIn = true;
	}
	
	public void Hide()
	{
		fadeIn = false;
		SetAlpha(0);
	}
	
	private void SetAlpha(float alpha)
	{
		// The text keeps its colour; only the alpha changes.
		Color c = changeText.renderer.material.color;
		changeText.renderer.material.color = new Color(c.r, c.g, c.b, alpha);
	}
}
