using UnityEngine;

/// <summary>
/// The level's end zone: the hero entering it ends the level and opens the results screen.
/// </summary>
public class EndTrigger : MonoBehaviour
{
	private bool triggered = false;
	
	void OnTriggerEnter(Collider other)
	{
		if (triggered) return;
		
		if (other.gameObject == GameHandler.instance.max)
		{
			triggered = true;
			GameHandler.instance.levelDone = true;
			
			Message.Instance.Send("endlevelFeedback", "HandleShowEndlevelFeedback", null);
			
			// EndLevelFeedback.Init leaves its object inactive, and an inactive object gets no
			// messages, so it is switched on before ShowScores is sent.
			GameObject elfObject = GameHandler.instance.elf.gameObject;
			elfObject.active = true;
			elfObject.SendMessage("ShowScores");
		}
	}
}
