using UnityEngine;

/// <summary>
/// Fades the alpha of this object's material colour from startAlpha to targetAlpha over real
/// time, the way ScaleTween counts its time.
/// </summary>
public class AlphaTween : MonoBehaviour
{
	private float startTime;
	
	float curTime;
	
	public float duration;
	
	public float startAlpha;
	public float targetAlpha;
	
	public bool sendMessageOnComplete;
	public GameObject messageTarget;
	public string message;
	
	bool complete = true;
	
	public void StartTween()
	{
		complete = false;
		startTime = Time.realtimeSinceStartup;
		curTime = 0;
		
		SetAlpha(startAlpha);
	}
	
	void Update()
	{
		if (complete) return;
		if (curTime > duration)
		{
			complete = true;
			SetAlpha(targetAlpha);
			if (sendMessageOnComplete && messageTarget != null) messageTarget.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
			return;
		}
		
		SetAlpha(Tween.easeOutRegular(curTime, startAlpha, targetAlpha - startAlpha, duration));
		
		// As in ScaleTween, the time since the start is added every frame.
		curTime += Time.realtimeSinceStartup - startTime;
	}
	
	private void SetAlpha(float alpha)
	{
		Color c = renderer.material.color;
		renderer.material.color = new Color(c.r, c.g, c.b, alpha);
	}
}
