using UnityEngine;
using System.Collections;

/// <summary>
/// One finished stroke, or the parent of strokes merged into one body. Deleting it gives its ink
/// back to the pen.
/// </summary>
public class Drawing : MonoBehaviour
{
	public ArrayList mousetrail = new ArrayList();
	public float inkAmount;
	public GameObject deleteEffect;
	public bool combined;
	public bool isCombined;
	public Vector3 lineRenderPos;
	public GameObject drawingSoundGo;

	public void Delete (bool replenish)
	{

		if (deleteEffect != null)
		{
			Instantiate(deleteEffect, Center(), Quaternion.identity);
		}

		if (replenish)
		{
			GameHandler.instance.penScript.ReplenishInk(inkAmount, true);
		}

		Destroy(gameObject);

	}

	public static void Clean (bool replenish)
	{

		Object[] drawings = GameObject.FindSceneObjectsOfType(typeof(Drawing));

		for (int i = 0; i < drawings.Length; i++)
		{
			((Drawing) drawings[i]).Delete(replenish);
		}

	}

	/// <summary>
	/// The drawing's object stays at the origin with its points in local space, so the middle of
	/// its segment colliders is where it is seen; a stroke still being drawn has none yet.
	/// </summary>
	private Vector3 Center ()
	{

		Component[] colliders = GetComponentsInChildren(typeof(Collider));

		if (colliders.Length == 0)
		{
			return transform.position;
		}

		Vector3 sum = Vector3.zero;

		for (int i = 0; i < colliders.Length; i++)
		{
			sum += colliders[i].transform.position;
		}

		return sum / colliders.Length;

	}

}
