/*
 * Runs the save-slot screen: opening and closing it, choosing the active slot, and deleting a slot
 * behind a confirm prompt. Each move starts a group of PositionTweens, and the tween that ends it
 * sends back a method name (TweenDone, UnlockBack, ShowDeletePromt, ShowProfiles). For that reason
 * the message fields on posTweensToStart[1], [4] and the prompt tweens are rewritten before each
 * start and cleared afterwards. isLocked blocks input while an animation runs, and SaveSlotGlow
 * and SaveSlotDeleteBtn check it before calling in. SaveHandler numbers slots from 1, so array
 * index i is slot i+1 and activeSlot 0 means none is chosen.
 */
using UnityEngine;

public class Profiles : MonoBehaviour {

	
	public Label title;
	public SaveSlotGlow [] saveSlotIcons;
	public SaveSlotDeleteBtn [] saveSlotDeleteBtns;
	public PositionTween [] posTweensToStart;
	public PositionTween [] posTweensToStop;
	public PositionTween [] posTweensDeletePromt; //goto=0, back=1, 
	[HideInInspector]
	public MenuContent menuContent;
	public Label[] slotTexts;
	public bool isShowing = false;
	public bool isLocked = false;
	public bool isDeletePromtShowing = false;
	
	
	void Start () {
		title.changeText.text = Consts.chooseSaveSlot[SettingsHandler.GET_LANGUAGE()];
		// Kept so ShowProfiles can put the title back after the delete prompt moves it.
		titleOrigPos = title.transform.localPosition;
		menuContent = (MenuContent)GameObject.Find("GUI Camera").GetComponent(typeof(MenuContent));
	}

	void HandleAction() {
		// The sound plays even when the locked check below returns.
		audio.PlayOneShot(goUp);
		Debug.Log("HandleAction= "+isLocked);
		if (isLocked) return;
		if (isShowing == false) {
			GotoProfiles();
			menuContent.TurnOffGUI();
			menuContent.menuState = MenuContent.MenuStates.PROFILES;
			isShowing = true;
			// Runs before isLocked is set, because SaveSlotGlow.Activate ignores the call while
			// the screen is locked or not showing; false keeps it from queuing GoBack.
			if (SaveHandler.instance != null && SaveHandler.instance.activeSlot != 0) saveSlotIcons[SaveHandler.instance.activeSlot-1].Activate(false);
			isLocked = true;
		} else {
			GoBack();
		
		}
	}
	public void TweenDone() {
		Debug.Log("TweenDone unlocked");
		// Restores the opening settings and clears the callback so later runs of this tween do not
		// call TweenDone again.
		posTweensToStart[4].duration = 50;
		posTweensToStart[4].sendMessageOnComplete = false;
		posTweensToStart[4].message = "";
		posTweensToStart[4].messageTarget = null;
		isLocked = false;
		if (SaveHandler.instance != null && SaveHandler.instance.activeSlot != 0) {
			saveSlotIcons[SaveHandler.instance.activeSlot-1].Activate(false);
			// The GUI is turned back on here only when a slot is already active.
			Tools.Invoke("TurnOnGUI", 1, menuContent.gameObject);
		}
	}
	public void Unlock() {
		isLocked = false;
	}
	public void UnlockBack() {
		isLocked = false;
		menuContent.TurnOnGUI();
		// Clears the callback set by GoBack so this tween's next run does not call UnlockBack.
		posTweensToStart[1].sendMessageOnComplete = false;
		posTweensToStart[1].message =  "";
		posTweensToStart[1].messageTarget = null;
	}
	public void GoBack() {
		// With the prompt showing, backing out plays the prompt tweens back instead of leaving the
		// screen, with ShowProfiles set as the return tween's message.
		if (isDeletePromtShowing && isLocked == false) {
			Debug.Log("Goback()");
			// Ignores repeats while the return tween is still running; tweens already playing are
			// not restarted.
			if (posTweensDeletePromt[1].isPlaying) return;
			title.Hide();
			for (int i=0;i<posTweensDeletePromt.Length;i++) {
				if (i==1) {
					posTweensDeletePromt[1].message = "ShowProfiles";
				}
				if (posTweensDeletePromt[i].isPlaying == false) posTweensDeletePromt[i].StartTween();
			}
			
			menuContent.TurnOffGUI();
			
			audio.PlayOneShot(goDown);
		} else {
			if (isLocked) return;
			// In this branch the screen can be left only once a slot is active.
			if (SaveHandler.instance != null && SaveHandler.instance.activeSlot != 0) {
				isShowing = false;
				isLocked = true;
				audio.PlayOneShot(goDown);
				menuContent.TurnOffGUI();
				menuContent.menuState = MenuContent.MenuStates.MAIN_MENU;
				for (int i=0;i<posTweensToStart.Length;i++) {
					posTweensToStart[i].enabled = true;
					if (i==1) {
						posTweensToStart[1].sendMessageOnComplete = true;
						posTweensToStart[1].message = "UnlockBack";
						posTweensToStart[1].messageTarget = gameObject;
					}
					// Runs in 10 here against 50 on the way in, and posTweensToStart[1] clears the
					// lock through UnlockBack when it ends.
					if (i==4) {
						posTweensToStart[i].duration = 10;
					}
					posTweensToStart[i].StartTween();
				}
				// Clears the callback so the prompt's return tween does nothing if it ends outside
				// the prompt.
				posTweensDeletePromt[1].message = "";
			}
		}
	}
	Vector3 titleOrigPos;
	/// <summary>
	/// Returns from the prompt: refreshes labels, puts the title text and position back, and clears
	/// the prompt flag.
	/// </summary>
	public void ShowProfiles() {
		Debug.Log("ShowProfiles");
		SetLabels();
		title.transform.localPosition = titleOrigPos;
		title.changeText.text = Consts.chooseSaveSlot[SettingsHandler.GET_LANGUAGE()];
		title.FadeIn();
		isDeletePromtShowing = false;
		menuContent.ShowProfiles();
		if (SaveHandler.instance != null && SaveHandler.instance.activeSlot != 0) {
			menuContent.TurnOnGUI();
		}
		if (SaveHandler.instance != null) Debug.Log("SaveHandler.instance.activeSlot= "+SaveHandler.instance.activeSlot);
	}
	public void GotoProfiles() {
		Debug.Log("GotoProfiles"); 
		// Sent by name; a receiver is not required.
		menuContent.SendMessage("TurnOffGUI", this, SendMessageOptions.DontRequireReceiver);
		SetLabels();
		// A disabled component gets no Update, so the stopped tweens freeze where they are.
		for (int i=0;i<posTweensToStop.Length;i++) {
			posTweensToStop[i].enabled = false;
		}
		for (int i=0;i<posTweensToStart.Length;i++) {
			posTweensToStart[i].enabled = true;
			// On opening, posTweensToStart[4] runs for 50 and calls TweenDone when it ends, which
			// clears isLocked.
			if (i==4) {
				posTweensToStart[i].duration = 50;
				posTweensToStart[i].sendMessageOnComplete = true;
				posTweensToStart[i].message = "TweenDone";
				posTweensToStart[i].messageTarget = gameObject;
			}
			posTweensToStart[i].StartTween();
		}
		isLocked = true;
	}
	
	/// <summary>
	/// Deactivates every other icon, records the chosen one's index plus one as activeSlot, then
	/// turns the GUI on.
	/// </summary>
	public void DeActivateGlows(SaveSlotGlow sg) {
		for (int i=0;i<saveSlotIcons.Length;i++) {
			if (saveSlotIcons[i] != sg) {
				saveSlotIcons[i].DeActivate();
				
			} else {
				if (SaveHandler.instance != null) {
					SaveHandler.instance.activeSlot = i+1;
					menuContent.TurnOnGUI();
				}
			}
		}
	}
	public void SetLabels() {
		string[] labels = null;
		if (SaveHandler.instance != null) {
			labels = SaveHandler.instance.GetSlotInfo();
			// Each entry is split at the comma: the part before it is shown as the percent and the
			// part after is parsed as seconds; e.g. "42,3600" shows 42% and the progress word,
			// then the time ConvertSecsToHoursMinuts makes of 3600.
			for (int i=0;i<labels.Length;i++) {
				if (SaveHandler.instance.IsSlotEmpty(i+1) == false) {
					string [] parts = labels[i].Split(",".ToCharArray());
					string time = Tools.ConvertSecsToHoursMinuts(int.Parse(parts[1]));
					slotTexts[i].changeText.text = parts[0] +"% "+ Consts.progress[SettingsHandler.GET_LANGUAGE()] +" - "+ time;
				} else {
					slotTexts[i].changeText.text = Consts.empty[SettingsHandler.GET_LANGUAGE()];
					// Empty slots hide their delete button.
					saveSlotDeleteBtns[i].active = false;
				}
			}
		}
	}
	public void DeleteThisSlot(SaveSlotDeleteBtn slb) {
		// Blocked while locked or while the prompt's return tween still runs.
		if (isLocked || posTweensDeletePromt[1].isPlaying) return;
		Debug.Log("DeleteThisSlot");
		isLocked = true;
		title.Hide();
		title.changeText.text = "";
		for (int i=0;i<posTweensDeletePromt.Length;i++) {
			
			if (i==0) {
				// The first prompt tween calls ShowDeletePromt when it ends.
				posTweensDeletePromt[0].message = "ShowDeletePromt";
			}
			if (posTweensDeletePromt[i].isPlaying == false) posTweensDeletePromt[i].StartTween();
		}
		menuContent.TurnOffGUI();
		// Remembers the slot as button index plus one; the value is unchanged if the button is not
		// in the array.
		for (int i=0;i<saveSlotDeleteBtns.Length;i++) {
			if (slb==saveSlotDeleteBtns[i]) {
				curDeleteSlot = i+1;
			}
		}
	}
	int curDeleteSlot;
	/// <summary>
	/// Works only after ShowDeletePromt's queued Unlock. It deletes the remembered slot, refreshes
	/// labels and queues GoBack, which takes the prompt branch because isDeletePromtShowing is
	/// still true.
	/// </summary>
	public void DeleteConfirmed() {
		if (isLocked) return;
		Debug.Log("DELETE EXECUTE");
		if (SaveHandler.instance != null) {
			SaveHandler.instance.DeleteSlot(curDeleteSlot);
		}
		SetLabels();
		Tools.Invoke("GoBack", 1, gameObject);
		
	}
	public void ShowDeletePromt() {
		Debug.Log("ShowDeletePromt unlocked");
		isLocked = true;
		// The next run of the first prompt tween will call ShowProfiles instead.
		posTweensDeletePromt[0].message = "ShowProfiles";
		// Input stays locked until the queued Unlock runs.
		Tools.Invoke("Unlock", 1, gameObject);
		menuContent.TurnOffGUI();
		isDeletePromtShowing = true;
		title.transform.localPosition = new Vector3(-42, -21);
		title.changeText.text = Consts.delete[SettingsHandler.GET_LANGUAGE()];
		title.FadeIn();
		menuContent.ShowDeletePromt();
	}
	
	public AudioClip goUp;
	public AudioClip goDown;
	
}
