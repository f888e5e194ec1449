using UnityEngine;

/// <summary>
/// Plays the drawing's sound object when the drawing hits something hard.
/// </summary>
public class DrawingsSound : MonoBehaviour
{
	public float minImpactVelocity = 20f;

	private void OnCollisionEnter (Collision collision)
	{

		if (collision.relativeVelocity.magnitude <= minImpactVelocity) return;

		Drawing drawing = (Drawing) GetComponent(typeof(Drawing));

		// Box-collider strokes make their sound object without handing it to the drawing.
		if (drawing.drawingSoundGo == null) return;

		Audio sound = (Audio) drawing.drawingSoundGo.GetComponent(typeof(Audio));
		sound.PlaySound();

	}

}
