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
			Instantiate(deleteEffect, Center(this), Quaternion.identity);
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
	/// A drawing's or part's points are in its object's local space, so the middle of its segment
	/// colliders is where it is seen; a stroke still being drawn has none yet.
	/// </summary>
	public static Vector3 Center (Component drawing)
	{

		Component[] colliders = drawing.GetComponentsInChildren(typeof(Collider));

		if (colliders.Length == 0)
		{
			return drawing.transform.position;
		}

		Vector3 sum = Vector3.zero;

		for (int i = 0; i < colliders.Length; i++)
		{
			sum += colliders[i].transform.position;
		}

		return sum / colliders.Length;

	}

}
