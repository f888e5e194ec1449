/*
 * Turns this object's local rotation about rotationAxis from startRot to targetRot degrees over
 * duration, in real time. StartTween snaps to startRot and stores the change in dVector. Update
 * applies the chosen easing through Quaternion.AngleAxis, then FixRotation restores the other two
 * Euler angles captured in Start. On completion yoyo swaps the two angles, loop restarts, and
 * message is sent only when sendMessageOnComplete is set.
 */
using UnityEngine;

public class RotationTween : MonoBehaviour {
	
	public enum TweenMethod {
		BOUNCE_OUT,
		BACK_IN,
		BACK_OUT,
		NORMAL_IN,
		NORMAL_OUT,
		NORMAL_IN_OUT,
		STRONG_IN,
		STRONG_OUT,
	}
	
	float startTime;
	
	float curTime;
	
	public float duration;
	
	/// <summary>
	/// Angles in degrees, as Quaternion.AngleAxis takes them.
	/// </summary>
	public float startRot;
	public float targetRot;
	public Vector3 rotationAxis;
	public float dVector;
	
	public bool sendMessageOnComplete;
	public GameObject messageTarget;
	public string message;
	
	/// <summary>
	/// Euler angles at Start; FixRotation copies the untweened axes from here.
	/// </summary>
	Vector3 origRotation;
	
	public bool playOnStart;
	public bool yoyo, loop;
	
	public TweenMethod tween = TweenMethod.BACK_OUT;
	
	public void Start() {
		origRotation = transform.localRotation.eulerAngles;
		if (playOnStart) StartTween();
	}
	
	bool complete = true;
	
	public void StartTween() {
		complete = false;
		startTime = Time.realtimeSinceStartup;
		
		// E.g. startRot 0 and targetRot 90 give dVector 90.
		dVector = targetRot - startRot;
		
		curTime = 0;
		transform.localRotation = Quaternion.AngleAxis(startRot, rotationAxis);
	}
	
	void Update() {
		if (complete) return;
		// A finished tween that does not loop keeps the last rotation it applied, as the other
		// tweens do; one that loops has started again and applies its start.
		if (curTime > duration && !complete) {
			complete = true;
			
			// With loop, the restart then runs the way back, e.g. 0 to 90 followed by 90 to 0.
			if (yoyo) {
				float temp = startRot;
				startRot = targetRot;
				targetRot = temp;
			}
			
			if (loop) {
				StartTween();
			}
			
			if (messageTarget != null && sendMessageOnComplete) messageTarget.SendMessage (message, null, SendMessageOptions.DontRequireReceiver);
			if (!loop) return;
		}
		
		if (tween == TweenMethod.BOUNCE_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeOutBounce(curTime, startRot, dVector, duration), rotationAxis);
		}
		
		if (tween == TweenMethod.BACK_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeOutBack(curTime, startRot, dVector, duration), rotationAxis);
		}
		
		if (tween == TweenMethod.BACK_IN) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeInBack(curTime, startRot, dVector, duration), rotationAxis);
		}
		
		if (tween == TweenMethod.NORMAL_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeOutRegular(curTime, startRot, dVector, duration), rotationAxis);
		}
		
		if (tween == TweenMethod.NORMAL_IN) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeInRegular(curTime, startRot, dVector, duration), rotationAxis);
		}
		
		if (tween == TweenMethod.NORMAL_IN_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeInOutRegular(curTime, startRot, dVector, duration), rotationAxis);
		}
		
		if (tween == TweenMethod.STRONG_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeOutStrong(curTime, startRot, dVector, duration), rotationAxis);
		}
		
		if (tween == TweenMethod.STRONG_IN) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeInStrong(curTime, startRot, dVector, duration), rotationAxis);
		}
		
		FixRotation();
		
		curTime += Time.realtimeSinceStartup - startTime; 
	}
	/// <summary>
	/// Acts only when rotationAxis equals forward, up or right exactly; for any other axis the
	/// AngleAxis result stands. E.g. about forward, x and y come from origRotation and z from the
	/// tween.
	/// </summary>
	public void FixRotation() {
		if (rotationAxis == Vector3.forward) {
			transform.localRotation = Quaternion.Euler(new Vector3(origRotation.x, origRotation.y, transform.localRotation.eulerAngles.z));
		}
		if (rotationAxis == Vector3.up) {
			transform.localRotation = Quaternion.Euler(new Vector3(origRotation.x, transform.localRotation.eulerAngles.y, origRotation.z));
		}
		if (rotationAxis == Vector3.right) {
			transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, origRotation.y, origRotation.z));
		}
	}
}
