using UnityEngine;

/// <summary>
/// Holds a pen reference; Start does nothing.
/// </summary>
public class InkCheat : MonoBehaviour
{
	
	public Pen pen;

	// Use this for initialization
	private void Start ()
	{
		
	}
	
}
