using UnityEngine;
using System.Collections;

/// <summary>
/// One stroke inside a combined drawing; the combined parent's rigidbody carries it.
/// </summary>
public class DrawingPart : MonoBehaviour
{
	public float inkAmount;
	public GameObject deleteEffect;
	public Vector3 lineRenderPos;
	public ArrayList mousetrail = new ArrayList();

	/// <summary>
	/// Two world points per segment collider, the tips of its caps, so the trail is read in pairs.
	/// </summary>
	public void MakeColliderPoints ()
	{

		mousetrail = new ArrayList();

		Component[] capsules = GetComponentsInChildren(typeof(CapsuleCollider));

		for (int i = 0; i < capsules.Length; i++)
		{
			CapsuleCollider cc = (CapsuleCollider) capsules[i];
			Transform t = cc.transform;

			// The capsule lies along its local x axis (direction 0). Pen moves a stroke's first and
			// last segment one radius in, so the cap tips are where the stroke really reaches.
			float halfLength = cc.height * 0.5f;

			mousetrail.Add(t.position + t.rotation * (cc.center - new Vector3(halfLength, 0, 0)));
			mousetrail.Add(t.position + t.rotation * (cc.center + new Vector3(halfLength, 0, 0)));
		}

	}

	public void SpawnInkParticles ()
	{

		if (deleteEffect != null)
		{
			Instantiate(deleteEffect, Drawing.Center(this), Quaternion.identity);
		}

	}

}
