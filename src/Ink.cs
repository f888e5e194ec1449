using UnityEngine;

/// <summary>
/// The pen's ink meter: while shown, its width follows the share of ink left in the pen.
/// </summary>
public class Ink : MonoBehaviour
{
	private Pen pen;
	private Vector3 origScale;
	private bool shown;

	private void Start ()
	{

		pen = (Pen) Tools.GetComponentInParents(transform, typeof(Pen));
		origScale = transform.localScale;
		// Hidden like the pen until the game begins.
		HideInk();

	}

	// After the pen's Update, which works out the remaining ink for the frame.
	private void LateUpdate ()
	{

		if (shown == false) return;

		transform.localScale = new Vector3(origScale.x * pen.RemainingInk, origScale.y, origScale.z);

	}

	public void ShowInk ()
	{

		shown = true;
		Tools.ActivateRendererInChildren(gameObject);

	}

	public void HideInk ()
	{

		shown = false;
		Tools.DeActivateRendererInChildren(gameObject);

	}

}
