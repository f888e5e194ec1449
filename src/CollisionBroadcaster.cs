using UnityEngine;

/// <summary>
/// Has no behaviour yet; Start is empty.
/// </summary>
public class CollisionBroadcaster : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
}
