/*
 * Moves a Transform's world position from where it stands when StartTween runs to a fixed or
 * start-relative target over duration, counting real time so Time.timeScale does not slow it.
 * StartTween fixes startPos, the resolved end and dVector. Update then writes startPos plus an
 * eased share of dVector on each axis until curTime passes duration. On completion it starts
 * linkedTween, sends message to messageTarget, and may reverse, restart or snap back, which lets
 * tweens be chained. Profiles drives instances by toggling enabled and rewriting duration and the
 * message fields before calling StartTween.
 */
using UnityEngine;

public class PositionTween : MonoBehaviour {
	
	public enum TweenMethod {
		BOUNCE_OUT,
		BACK_IN,
		BACK_OUT,
		NORMAL_IN,
		NORMAL_OUT,
		NORMAL_IN_OUT,
		STRONG_IN,
		STRONG_OUT,
		LINEAR,
	}
	public string label;

	private float startTime;
	
	public Transform target;

	float curTime;
	
	public float duration;
	
	public Vector3 startPos;
	public Vector3 targetPos;
	public Vector3 dVector;
	/// <summary>
	/// When true, targetPos is an offset added to the start position; otherwise it is an absolute
	/// world position.
	/// </summary>
	public bool targetPosInRelationToStartPos;
	
	public bool sendMessageOnComplete;
	public GameObject messageTarget;
	public string message;
	Vector3 usedTargetPos;
	
	public bool yoyo, loop;
	
	/// <summary>
	/// Fraction of duration to skip on the next start only; StartTween resets it to zero
	/// afterwards.
	/// </summary>
	public float startPercentInAnimation;
	
	public Vector3 randomize;
	
	public TweenMethod tween = TweenMethod.BACK_OUT;
	
	public bool resetPosOnComplete;
	public bool useStartPosAsEnd;
	
	public bool playOnStart = true;
	/// <summary>
	/// Inspector trigger: Update calls StartTween once and clears it.
	/// </summary>
	public bool playNow;
	
	[HideInInspector]
	public bool isPlaying;
	public PositionTween linkedTween;
	
	
	void Start() {
		// Shifts the object by targetPos and makes its original position the end, so the tween
		// plays back into place; e.g. an object at (0,0,0) with an absolute targetPos of (0,5,0)
		// starts at (0,5,0) and ends at the origin.
		if (useStartPosAsEnd) {
			Vector3 origPos = transform.position;
			
			transform.position += targetPos;
			startPos = transform.position;
			
			targetPos = origPos;
		}
		
		if (playOnStart) StartTween();
	}
	
	/// <summary>
	/// True means idle; Update does nothing until StartTween clears it.
	/// </summary>
	bool complete = true;
	
	public void StartTween() {
		complete = false;
		isPlaying = true;
		// Falls back to this object's own Transform when none is assigned.
		if (target == null) target = gameObject.transform;
		startTime = Time.realtimeSinceStartup;
		startPos = target.transform.position;
		
		// Each axis gets a random offset within plus or minus half of randomize; e.g. randomize.x
		// = 2 gives -1 to 1, and zero leaves that axis unchanged.
		Vector3 randV =  new Vector3(	Random.RandomRange(-0.5f*randomize.x, 0.5f*randomize.x),
										Random.RandomRange(-0.5f*randomize.y, 0.5f*randomize.y),
										Random.RandomRange(-0.5f*randomize.z, 0.5f*randomize.z));
		
		targetPos += randV;
										
		if (targetPosInRelationToStartPos) {		
			usedTargetPos = targetPos + startPos;
		} else {
			usedTargetPos = targetPos;
		}
		
		dVector = usedTargetPos - startPos;
		
		curTime = 0;
		
		// E.g. 0.5 with duration 2 starts at curTime 1, halfway through.
		if (startPercentInAnimation > 0) {
			curTime = startPercentInAnimation * duration;
			startPercentInAnimation = 0;
		}
		
	}
	
	void Update() {
		if (playNow) {
			StartTween();
			playNow = false;
		}
		if (complete) return;
		if (curTime > duration) {
			if (complete == false) {
				complete = true;
				isPlaying = false;
				if (linkedTween != null) linkedTween.StartTween();
				// The message goes out whenever messageTarget is set; sendMessageOnComplete is not
				// read here.
				if (messageTarget != null) messageTarget.SendMessage (message, null, SendMessageOptions.DontRequireReceiver);
				// Yoyo takes the end position as the new start and aims back at the old start: a
				// relative offset is negated, an absolute target becomes the old start.
				if (yoyo) {
					startPos = target.position;
					targetPos = targetPosInRelationToStartPos ? -targetPos : usedTargetPos - dVector;
				}
				if (loop) {
					// Without yoyo the object is put back at startPos first, because StartTween
					// reads the new start from the current position.
					if (yoyo == false) target.position = startPos;
					StartTween();
				}
				// Runs after any restart, so with loop it moves the target to the start that
				// StartTween has just read.
				if (resetPosOnComplete) target.position = startPos;
			}			
			return;
		}
		
		// Each branch passes the elapsed time, start, change and duration per axis to the shared
		// Tween easing; only the branch matching tween runs.
		if (tween == TweenMethod.BOUNCE_OUT) {
			target.position = new Vector3(Tween.easeOutBounce(curTime, startPos.x, dVector.x, duration), Tween.easeOutBounce(curTime, startPos.y, dVector.y, duration), Tween.easeOutBounce(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == TweenMethod.BACK_OUT) {
			target.position = new Vector3(Tween.easeOutBack(curTime, startPos.x, dVector.x, duration), Tween.easeOutBack(curTime, startPos.y, dVector.y, duration), Tween.easeOutBack(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == TweenMethod.BACK_IN) {
			target.position = new Vector3(Tween.easeInBack(curTime, startPos.x, dVector.x, duration), Tween.easeInBack(curTime, startPos.y, dVector.y, duration), Tween.easeInBack(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == TweenMethod.NORMAL_OUT) {
			target.position = new Vector3(Tween.easeOutRegular(curTime, startPos.x, dVector.x, duration), Tween.easeOutRegular(curTime, startPos.y, dVector.y, duration), Tween.easeOutRegular(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == TweenMethod.NORMAL_IN) {
			target.position = new Vector3(Tween.easeInRegular(curTime, startPos.x, dVector.x, duration), Tween.easeInRegular(curTime, startPos.y, dVector.y, duration), Tween.easeInRegular(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == TweenMethod.NORMAL_IN_OUT) {
			target.position = new Vector3(Tween.easeInOutRegular(curTime, startPos.x, dVector.x, duration), Tween.easeInOutRegular(curTime, startPos.y, dVector.y, duration), Tween.easeInOutRegular(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == TweenMethod.STRONG_OUT) {
			target.position = new Vector3(Tween.easeOutStrong(curTime, startPos.x, dVector.x, duration), Tween.easeOutStrong(curTime, startPos.y, dVector.y, duration), Tween.easeOutStrong(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == TweenMethod.STRONG_IN) {
			target.position = new Vector3(Tween.easeInStrong(curTime, startPos.x, dVector.x, duration), Tween.easeInStrong(curTime, startPos.y, dVector.y, duration), Tween.easeInStrong(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == TweenMethod.LINEAR) {
			// Share of duration elapsed; e.g. curTime 0.5 of duration 2 gives 0.25, a quarter of
			// dVector.
			float pt = curTime / duration;
			target.position = new Vector3(startPos.x + dVector.x * pt, startPos.y + dVector.y * pt, startPos.z + dVector.z * pt);
		}
		
		// Measured with realtimeSinceStartup against startTime, so time scale changes do not
		// affect it.
		curTime += Time.realtimeSinceStartup - startTime; 
	}
}
