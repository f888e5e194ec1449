/*
 * Holds the language index as a persistent singleton loaded from PlayerPrefs, plus static cheat
 * flags. Cheating reports true when any of superMax, speedMode, fullMarker or the entered cheat
 * code is set. GET_LANGUAGE returns 0 when no instance exists, so language lookups still work
 * before Awake.
 */
using UnityEngine;

public class SettingsHandler : MonoBehaviour 
{
	
	public enum Language
	{
		ENGLISH,
		FRENCH,
		ITALIAN,
		GERMAN,
		SPANISH,
		DUTCH,
		DANISH,
		SWEDISH,
	}
	
	public int LANGUAGE = -1;
	
	public static SettingsHandler instance;
	
	public static bool fullMarker;
	public static bool superMax;
	public static bool speedMode;
	
	private static bool cheatCodeEntered = false;
	
	void Awake () 
	{	
		instance = this;
		
		string encodedLanguage = PlayerPrefs.GetString("language");
		if(encodedLanguage == null || encodedLanguage == "")
		{
			LANGUAGE = -1;
		}
		// TryParse sets LANGUAGE to 0 when the stored string does not parse, including an empty
		// one, so a missing preference yields index 0.
		int.TryParse(PlayerPrefs.GetString("language"), out LANGUAGE);
		
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
	
	public static void HandleCheatCodeEntered()
	{
		if(cheatCodeEntered == true)
		    return;
		
		// Once set, the flag stays true for the rest of the session, because this class has no
		// path that clears it.
		cheatCodeEntered = true;
	}
	
	public static bool IsCheatCodeEntered()
	{
		return cheatCodeEntered;
	}

	public static bool Cheating()
	{
		if(superMax || speedMode || fullMarker || IsCheatCodeEntered() )
			return true;
		else
			return false;
	}
	
	public static int GET_LANGUAGE() 
	{
		if(instance == null) return 0; // eng default
		return instance.LANGUAGE;
	}
 
}
