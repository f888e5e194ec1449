using UnityEngine;

/// <summary>
/// Has no behaviour yet; Start is empty.
/// </summary>
public class HandleWideScreen : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
}
