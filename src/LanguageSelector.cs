/*
 * Shows a language picker over the menu. Show hides the menu logo, GUI camera and language button,
 * then FadeInExec raises the flags and a dark backdrop over 30 frames before activating the glow
 * objects. LangChoosen maps a glow's name to a SettingsHandler.LANGUAGE index, saves it in
 * PlayerPrefs as a string and brings the menu back through Hide.
 */
using UnityEngine;

public class LanguageSelector : MonoBehaviour
{
	public MenuContent mc;
	public FlagGlow[] glows;
	public GameObject flags;
	public GameObject fadeToBlack;
	public GameObject langButton;
	private bool fadeIn;
	private int count;
	public bool showing;
	
	/// <summary>
	/// Fade length counted in frames, not seconds, so how long it takes depends on frame rate.
	/// </summary>
	private int COUNT_TO = 30;
	
	private void Start ()
	{

		flags.active = false;
		for (int i = 0 ; i < glows.Length ; i ++)
		{
			glows[i].active = false;
		}
		fadeToBlack.gameObject.active = false;

	}

	public void Show ()
	{
		
		showing = true;
		langButton.active = false;
		mc.logo.active = false;
		mc.guiCam.enabled = false;
		
		flags.active = true;
		for (int i = 0 ; i < glows.Length ; i ++)
		{
			
			// Glow renderers start hidden, and the glow objects stay inactive until the fade ends.
			glows[i].renderer.enabled = false;
			
		}
		
		fadeToBlack.gameObject.active = true;
		
		FadeIn();

	}

	private void Update ()
	{
		
		if (fadeIn) FadeInExec();
		
		// Re-disabled every frame while showing, so anything that enables the GUI camera in the
		// meantime is undone.
		if (showing)
			mc.guiCam.enabled = false;
		

	}

	private void FadeInExec ()
	{
	
		flags.renderer.material.color = new Color(flags.renderer.material.color.r, flags.renderer.material.color.g, flags.renderer.material.color.b, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		// Flags ease from alpha 0 to 1, but the backdrop only to 0.4, leaving it partly
		// transparent.
		fadeToBlack.renderer.material.color = new Color(fadeToBlack.renderer.material.color.r, fadeToBlack.renderer.material.color.g, fadeToBlack.renderer.material.color.b, Tween.easeInOutRegular(count, 0, 0.4f, COUNT_TO));
		count ++;
		
		if (count >= COUNT_TO)
		{
			
			count = 0;
			fadeIn = false;
			
			for (int i = 0 ; i < glows.Length ; i ++)
			{
				
				glows[i].active = true;
				
			}
		}
		
	}

	public void FadeIn ()
	{
	
		flags.renderer.material.color = new Color(flags.renderer.material.color.r, flags.renderer.material.color.g, flags.renderer.material.color.b, 0);
		fadeToBlack.renderer.material.color = new Color(fadeToBlack.renderer.material.color.r, fadeToBlack.renderer.material.color.g, fadeToBlack.renderer.material.color.b,0);
		count = 0;
		fadeIn = true;
	
	}
	
	public void Hide ()
	{
		flags.renderer.material.color = new Color(flags.renderer.material.color.r, flags.renderer.material.color.g, flags.renderer.material.color.b, 0);
		fadeToBlack.renderer.material.color = new Color(fadeToBlack.renderer.material.color.r, fadeToBlack.renderer.material.color.g, fadeToBlack.renderer.material.color.b,0);
		
		mc.logo.active = true;
		mc.guiCam.enabled = true;
		
		langButton.active = true;
		for (int i = 0 ; i < glows.Length ; i ++)
		{
			
			glows[i].active = false;
			
		}
	}
	
	public void LangChoosen (string _name)
	{
		// An unrecognised name leaves LANGUAGE unchanged, but it is still saved and the picker
		// still closes.
		switch (_name)
		{
			case "Glow1":
			// english
				Debug.Log("ENG");
				SettingsHandler.instance.LANGUAGE = 0;
			break;
			
			case "Glow2":
			// spanish
				Debug.Log("SPA");
				SettingsHandler.instance.LANGUAGE = 4;
			break;
			
			case "Glow3":
			// german
				Debug.Log("GER");
				SettingsHandler.instance.LANGUAGE = 3;
			break;
			
			case "Glow4":
			// french
				Debug.Log("FRA");
				SettingsHandler.instance.LANGUAGE = 1;
			break;
			
			case "Glow5":
			// danish 
				Debug.Log("DAN");
				SettingsHandler.instance.LANGUAGE = 6;
			break;
			
			case "Glow6":
			// swedish 
				Debug.Log("SWE");
				SettingsHandler.instance.LANGUAGE = 7;
			break;
			
			case "Glow7":
			// italian
				Debug.Log("ITA");
				SettingsHandler.instance.LANGUAGE = 2;
			break;
			
			case "Glow8":
			// dutch
				Debug.Log("DUT");
				SettingsHandler.instance.LANGUAGE = 5;
			break;

		}
		
		showing = false;
		
		// Stored as the integer's decimal string under the "language" key.
		PlayerPrefs.SetString("language", SettingsHandler.instance.LANGUAGE + "");
		Hide();
		mc.ShowMainMenu();
	}
}
