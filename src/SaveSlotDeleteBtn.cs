/*
 * Delete button for one save slot: shows its first child as a hover glow and asks profiles to
 * start the delete prompt when clicked while unlocked.
 */
using UnityEngine;

public class SaveSlotDeleteBtn : MonoBehaviour {

	GameObject glow;
	public Profiles profiles;
	void Awake() {
		glow = transform.GetChild(0).gameObject;
		glow.active = false;
	}
	void Update() {
		
	}
	public AudioClip mouseOver;
	public AudioClip mouseClick;
	/// <summary>
	/// OnMouseOver fires every frame, so mo limits the hover sound to once per entry.
	/// </summary>
	bool mo;
	void OnMouseOver() {
		if (!mo) {
			audio.PlayOneShot(mouseOver);
		} 
		glow.active = true;
		mo = true;
	}
	void OnMouseExit() {
		glow.active = false;
		mo = false;
	}
	void OnMouseUp() {
		if (profiles.isLocked) return;
		audio.PlayOneShot(mouseClick);
		Activate();
	}
	public void Activate() {
		if (profiles.isLocked == false) profiles.DeleteThisSlot(this);
	}
}
