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
	/// Two world points per segment collider, one radius past the tips of its caps, so the trail is
	/// read in pairs.
	/// </summary>
	public void MakeColliderPoints ()
	{

		mousetrail = new ArrayList();

		Component[] capsules = GetComponentsInChildren(typeof(CapsuleCollider));

		for (int i = 0; i < capsules.Length; i++)
		{
			CapsuleCollider cc = (CapsuleCollider) capsules[i];
			Transform t = cc.transform;

			// The capsule lies along its local x axis (direction 0). The points reach one radius
			// past the cap tips, so a stroke that starts anywhere on another stroke's ink crosses
			// its middle line.
			float halfLength = cc.height * 0.5f + cc.radius;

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
