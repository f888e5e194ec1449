using UnityEngine;

/// <summary>
/// The remote's A and B buttons, held while pressed.
/// </summary>
public class WiiTester : MonoBehaviour
{
	public bool a;
	public bool b;
}
