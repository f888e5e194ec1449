using UnityEngine;

/// <summary>
/// Shows its object's renderers only while the object's bounds meet the ActivityArea.
/// </summary>
public class ActivityHandler : MonoBehaviour
{
	// Renderers are on in the scene, so the first step outside the area switches them off.
	private bool inArea = true;

	public void Start ()
	{
	
		GameHandler.instance.activtityHandlers.Add(this);
	
	}

	/// <summary>
	/// Switches the renderers only when the object has entered or left the area since the last
	/// call.
	/// </summary>
	public void UpdateNow ()
	{
	
		bool inside = IsInArea();
		
		if (inside != inArea)
		{
			SetRenderers(inside);
		}
	
	}

	public void UpdateForced ()
	{
	
		SetRenderers(IsInArea());
	
	}

	private bool IsInArea ()
	{
	
		return Tools.BoundsIntersect(GetBounds(), GameHandler.instance.activityArea.area);
	
	}

	private Bounds GetBounds ()
	{
	
		if (collider != null) return collider.bounds;
		
		return renderer.bounds;
	
	}

	private void SetRenderers (bool on)
	{
	
		inArea = on;
		
		if (on)
		{
			Tools.ActivateRendererInChildren(gameObject);
		} else {
			Tools.DeActivateRendererInChildren(gameObject);
		}
	
	}
}
