/*
 * On mouse press, sends GotoWorld with this button to the object named GUI Camera, ignoring
 * presses while Time.timeScale is zero.
 */
using UnityEngine;

public class WorldButton : MonoBehaviour {

	void Start () {
		menuContent = GameObject.Find("GUI Camera");
		origPos = transform.position;
	}
	
	GameObject menuContent;
	Vector3 origPos;
	void OnMouseDown() {
		if (Time.timeScale == 0) return;
		menuContent.SendMessage("GotoWorld", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void Reset() {
	}
	public void Activate() {
	}
	
	public string message;
	
	public void DeActivate() {
	}
}
