using UnityEngine;

/// <summary>
/// The region around the camera inside which level objects are live; ActivityHandlers show their
/// objects only while they meet it. Only x and y count.
/// </summary>
public class ActivityArea : MonoBehaviour
{
	public float width = 400f;
	public float height = 300f;
	public Bounds area;

	public void Start ()
	{
	
		FollowCamera();
	
	}

	public void LateUpdate ()
	{
		
		// is the game running?
		if (GameHandler.instance == null) return;
		
		FollowCamera();
	
	}

	/// <summary>
	/// Recomputes the area at once and updates every activity handler, for when the camera has
	/// jumped (respawn) while the game is frozen and no physics steps run.
	/// </summary>
	public void SetArea ()
	{
	
		FollowCamera();
		GameHandler.instance.UpdateActivityHandlersNow();
	
	}

	private void FollowCamera ()
	{
	
		area = new Bounds(GameHandler.instance.cam.transform.position, new Vector3(width, height, 0));
	
	}
}
