using UnityEngine;

/// <summary>
/// Marker on a stroke merged into a combined drawing: the stroke's own rigidbody goes, so the
/// combined parent's rigidbody carries it.
/// </summary>
public class RemoveRigidbody : MonoBehaviour
{

	// Start comes after the merge that added this has read the stroke's mass and removed its
	// joint, so nothing on the object depends on the body any more.
	private void Start ()
	{

		Destroy(rigidbody);
		// A marker left on a part would make Pen.CombineDrawings climb above the top drawing
		// when a later stroke touches it, so it goes with the rigidbody.
		Destroy(this);

	}

}
