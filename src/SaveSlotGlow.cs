using UnityEngine;

/// <summary>
/// Selectable slot icon; its first child glow stays on while the slot is active.
/// </summary>
public class SaveSlotGlow : MonoBehaviour {

	GameObject glow;
	public bool isActive = false;
	public Profiles profiles;
	
	void Start () {
		glow = transform.GetChild(0).gameObject;
		glow.active = false;
	}
	public AudioClip mouseOver;
	public AudioClip mouseClick;
	bool mo;
	void OnMouseOver() {
		if (!mo) {
			audio.PlayOneShot(mouseOver);
		} 
		mo = true;
		// Hover glow shows only when the screen is open and unlocked.
		if (isActive == false && profiles.isLocked == false && profiles.isShowing == true) {
			glow.active = true;
		}
		
	}
	void OnMouseExit() {
		mo = false;
		if (isActive == false)
		glow.active = false;
	}
	void OnMouseUp() {
		audio.PlayOneShot(mouseClick);
		Activate(true);
	}
	public void Activate(bool goBack) {
		if (isActive == false && 
			profiles.isShowing == true &&
			profiles.isLocked == false &&
			profiles.isDeletePromtShowing == false) {
			isActive = true;
			glow.active = true;
			// A green value above 1 is stored in the colour as is and marks the active slot.
			glow.renderer.material.color = new Color(0,6,0, 1);
			profiles.DeActivateGlows(this);
			profiles.isLocked = true;
			profiles.menuContent.TurnOffGUI();
			// Unlock is queued first, so it runs before GoBack in the same frame. goBack is false
			// when the active slot is only highlighted on opening, so the screen stays open.
			Tools.Invoke("Unlock", 1, profiles.gameObject);
			if (goBack) Tools.Invoke("GoBack", 1, profiles.gameObject);
		}
	}
	public void DeActivate() {
		isActive = false;
		glow.renderer.material.color = new Color(1,1,1);
		glow.active = false;
	}
}
