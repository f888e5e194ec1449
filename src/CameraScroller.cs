using UnityEngine;

/// <summary>
/// Moves the camera platform after its target in x and y, keeping its own z. With no target (or
/// once the target is gone) it follows the hero.
/// </summary>
public class CameraScroller : MonoBehaviour
{
	public Transform target;
	
	/// <summary>
	/// How fast the camera closes the gap: each frame covers smoothing times the frame's game time
	/// as a share of the distance.
	/// </summary>
	public float smoothing = 5f;
	
	private float shakeAmount;
	private float shakeEndTime;
	private Vector3 shakeOffset = Vector3.zero;

	public void LateUpdate ()
	{
		
		// is the game running?
		if (GameHandler.instance == null) return;
		
		// Last frame's shake is taken off first, so the shake never moves the followed position.
		Vector3 pos = transform.position - shakeOffset;
		Vector3 targetPos = GetTargetPosition();
		
		// Game time, so the camera holds still while the game is frozen.
		float t = Mathf.Clamp01(smoothing * Time.deltaTime);
		pos.x = Mathf.Lerp(pos.x, targetPos.x, t);
		pos.y = Mathf.Lerp(pos.y, targetPos.y, t);
		
		shakeOffset = Vector3.zero;
		
		if (Time.realtimeSinceStartup < shakeEndTime)
		{
			shakeOffset = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
		}
		
		transform.position = pos + shakeOffset;
	
	}

	public void SnapCamera ()
	{
	
		Vector3 targetPos = GetTargetPosition();
		
		shakeOffset = Vector3.zero;
		transform.position = new Vector3(targetPos.x, targetPos.y, transform.position.z);
	
	}

	/// <summary>
	/// Shakes by up to amount in x and y for the given seconds of real time.
	/// </summary>
	public void ShakeCamera (float amount, float seconds)
	{
	
		shakeAmount = amount;
		shakeEndTime = Time.realtimeSinceStartup + seconds;
	
	}

	private Vector3 GetTargetPosition ()
	{
	
		if (target != null) return target.position;
		
		return GameHandler.instance.max.transform.position;
	
	}
}
