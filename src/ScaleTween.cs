/*
 * Tweens target's localScale from startScale to targetScale in real time, with bounce-out or
 * regular ease-out. StartTween sets the target to startScale and stores the change in dVector.
 * Update eases each axis until curTime passes duration. It then sends message whenever
 * messageTarget is set, swaps the ends for yoyo and restarts for loop.
 */
using UnityEngine;

public class ScaleTween : MonoBehaviour {
	private float startTime;
	
	public Transform target;
	
	float curTime;
	
	public float duration;
	
	public Vector3 startScale;
	public Vector3 targetScale;
	
	public Vector3 dVector;
	
	public bool sendMessageOnComplete;
	public GameObject messageTarget;
	public string message;
	
	public bool easeBounceOut = true;
	public bool yoyo, loop;
	
	public bool playOnStart = true;
	
	public bool complete = true;
	
	void Start() {
		if (playOnStart) StartTween();
	}
	
	public void StartTween() {
		Vector3 temp;
		// Swaps only when restarted mid-run, so the tween turns back; on completion Update has
		// already swapped and set complete, so the swap is not repeated.
		if (!complete && yoyo) {
			temp = startScale;
			startScale = targetScale;
			targetScale = temp;
		}
		complete = false;
		if (target == null) target = gameObject.transform;
		startTime = Time.realtimeSinceStartup;
		
		dVector = targetScale - startScale;
		
		curTime = 0;
		
		target.localScale = startScale;
	}
	
	/// <summary>
	/// Freezes at the current scale, since Update returns from the next frame on.
	/// </summary>
	public void StopTween() {
		complete = true;
	}
	
	void Update() {
		if (complete) return;
		if (curTime > duration) {
			if (complete == false) {
				complete = true;
				if (messageTarget != null) messageTarget.SendMessage (message, null, SendMessageOptions.DontRequireReceiver);
				
				if (yoyo) {
					Vector3 temp = startScale;
					startScale = targetScale;
					targetScale = temp;
				}
				
				if (loop) {
					if (!yoyo) target.localScale = startScale;
					StartTween();
				}
				
			}			
			return;
		}
		if (easeBounceOut) {
			target.localScale = new Vector3(Tween.easeOutBounce(curTime, startScale.x, dVector.x, duration), Tween.easeOutBounce(curTime, startScale.y, dVector.y, duration), Tween.easeOutBounce(curTime, startScale.z, dVector.z, duration));
		} else {
			target.localScale = new Vector3(Tween.easeOutRegular(curTime, startScale.x, dVector.x, duration), Tween.easeOutRegular(curTime, startScale.y, dVector.y, duration), Tween.easeOutRegular(curTime, startScale.z, dVector.z, duration));
		}
		
		curTime += Time.realtimeSinceStartup - startTime; 
	}
}
