/*
 * Turns save totals into unlock flags by comparing them with static thresholds; the flags change
 * only when Check runs. An entered cheat code forces four flags on, a null save clears them all,
 * and otherwise each flag is recomputed from its own save total.
 */
using UnityEngine;

public class UnlockChecker
{
	public static int unlockSupermaxSecrets = 40;
	public static int unlockFullMarkerPickups = 400;
	public static int unlockPlaygroundPickups = 150;
	public static int unlockSpeedmodeSpeedRuns = 5;

	public bool playgroundUnlocked = false;
	public bool fullMarkerUnlocked = false;
	public bool supermaxUnlocked = false;
	public bool speedModeUnlocked = false;
	public bool musicUnlocked = false;
	public bool pirateWorldUnlocked = false;
	public bool robotWorldUnlocked = false;
	
	public void Check(SaveHandler save)
	{
		// Only four flags are forced; music and both worlds keep their previous values.
		if(SettingsHandler.IsCheatCodeEntered())
		{
			playgroundUnlocked = true;
			fullMarkerUnlocked = true;
			supermaxUnlocked = true;
			speedModeUnlocked = true;
			return;
		}

		// With no save, everything resets.
		if(save == null)
		{
			playgroundUnlocked = false;
			fullMarkerUnlocked = false;
			supermaxUnlocked = false;
			speedModeUnlocked = false;
			musicUnlocked = false;
			pirateWorldUnlocked = false;
			robotWorldUnlocked = false;
			return;
		}
		
		// Each test uses >=, e.g. 150 total pickups unlock the playground and 400 the full marker.
		playgroundUnlocked = isPlaygroundUnlocked(save);
		fullMarkerUnlocked = isFullMarkerUnlocked(save);
		supermaxUnlocked = isSupermaxUnlocked(save);
		speedModeUnlocked = isSpeedmodeUnlocked(save);
		musicUnlocked = isMusicUnlocked(save);
		pirateWorldUnlocked = isPirateWorldUnlocked(save);
		robotWorldUnlocked = isRobotWorldUnlocked(save);
	}

	public string ToString()
	{
		// The world flags aren't included in this text.
		return	" playgroundUnlocked : " + playgroundUnlocked + 
				" fullMarkerUnlocked : " + fullMarkerUnlocked + 
				" supermaxUnlocked : " + supermaxUnlocked + 
				" speedModeUnlocked : " + speedModeUnlocked +
				" musicUnlocked : " + musicUnlocked;
	}

	//private stuff
	
	private bool isPlaygroundUnlocked(SaveHandler save)
	{
		if(save.GetTotalPickups() >= unlockPlaygroundPickups)return true;
		return false;
	}
	
	private bool isFullMarkerUnlocked(SaveHandler save)
	{
		if(save.GetTotalPickups() >= unlockFullMarkerPickups)return true;
		return false;
	}
	
	private bool isSupermaxUnlocked(SaveHandler save)
	{
		if(save.GetTotalSecrets() >= unlockSupermaxSecrets)return true;
		return false;
	}

	private bool isSpeedmodeUnlocked(SaveHandler save)
	{
		if(save.GetTotalSpeedRuns() >= unlockSpeedmodeSpeedRuns)return true;
		return false;
	}

	private bool isMusicUnlocked(SaveHandler save)
	{
		// Needs the highest completed level to be exactly 15, unlike the world checks, which use
		// >=.
		if(save.GetHighstCompletedLevel() == 15)return true;
		return false;
	}
	private bool isPirateWorldUnlocked(SaveHandler save)
	{
		// The robot world needs 10 levels, so any save that unlocks it has also unlocked the
		// pirate world.
		if(save.GetHighstCompletedLevel() >= 5) return true;
		return false;
	}
	private bool isRobotWorldUnlocked(SaveHandler save)
	{
		if(save.GetHighstCompletedLevel() >= 10) return true;
		return false;
	}


}
