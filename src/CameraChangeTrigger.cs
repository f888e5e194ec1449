using UnityEngine;

/// <summary>
/// Points the CameraScroller at another target: at newCameraTarget when changeCameraTarget is
/// set, and at target when the hero enters the trigger. A null target gives the camera back to
/// the hero.
/// </summary>
public class CameraChangeTrigger : MonoBehaviour
{
	public bool changeCameraTarget = false;
	public Transform target;
	public Transform newCameraTarget;

	public void Update ()
	{
	
		if (changeCameraTarget)
		{
			GameHandler.instance.camScroller.target = newCameraTarget;
			changeCameraTarget = false;
		}
	
	}

	public void OnTriggerEnter (Collider other)
	{
	
		if (other.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.camScroller.target = target;
		}
	
	}
}
