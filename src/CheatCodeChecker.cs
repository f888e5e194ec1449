using UnityEngine;

/// <summary>
/// Watches the typed keys for cheat codes.
/// </summary>
public static class CheatCodeChecker
{
	public static string nextCheckpointCheatCode = "onward";
	public static string fullInkCheatCode = "inkwell";
	
	private static string typedKeys = "";
	
	/// <summary>
	/// Only the last keys are kept, enough for the longest code.
	/// </summary>
	private static int MAX_TYPED_KEYS = 20;
	
	public static void UpdateCheatCodePC()
	{
		typedKeys += Input.inputString;
		
		if (typedKeys.Length > MAX_TYPED_KEYS)
		{
			typedKeys = typedKeys.Substring(typedKeys.Length - MAX_TYPED_KEYS);
		}
	}
	
	/// <summary>
	/// True once per entry: a match clears the typed keys and marks the session as cheating.
	/// </summary>
	public static bool CheckCode(string code)
	{
		if (typedKeys.EndsWith(code))
		{
			typedKeys = "";
			SettingsHandler.HandleCheatCodeEntered();
			return true;
		}
		
		return false;
	}
}
