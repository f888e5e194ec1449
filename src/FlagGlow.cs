using UnityEngine;

/// <summary>
/// Glow over one language flag: shows while the mouse is over it, and a click chooses the
/// language its object's name stands for ("Glow1" to "Glow8").
/// </summary>
public class FlagGlow : MonoBehaviour
{
	LanguageSelector languageSelector;
	
	void Start()
	{
		languageSelector = (LanguageSelector) GameObject.FindObjectOfType(typeof(LanguageSelector));
	}
	
	void OnMouseOver()
	{
		renderer.enabled = true;
	}
	
	void OnMouseExit()
	{
		renderer.enabled = false;
	}
	
	void OnMouseDown()
	{
		languageSelector.LangChoosen(name);
	}
}
