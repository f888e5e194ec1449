/*
 * Waits delay seconds and then sends message with param to target, after which the component
 * removes itself. With runInFreezeMode it measures real time, so it still fires while timeScale is
 * 0; otherwise it uses scaled Time.time.
 */
using UnityEngine;

public class DelayedCall : MonoBehaviour
{
	private float startTime;
	public float delay;
	public GameObject target;
	public string message;
	public Object param;
	public bool runInFreezeMode = true;

	private void Start ()
	{
		
		if (runInFreezeMode)
		{
			startTime = Time.realtimeSinceStartup;
		} else {
			startTime = Time.time;
		}
		
	}
	
	private void Update ()
	{
	
		float curTime = Time.realtimeSinceStartup;
		
		if (runInFreezeMode == false)
		{
			curTime = Time.time;
		}
	
		if (curTime >= startTime + delay)
		{
			
			if (target != null && target.active)
			{
				target.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
			}
			
			// The component is destroyed even when target was null or inactive, so the message is
			// dropped, not retried.
			Destroy(this);
		
		}
		
	}
	
}
