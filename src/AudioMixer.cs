using UnityEngine;

/// <summary>
/// The level's music volume: MusicLvl is the set level, startFade fades it on the shared
/// ValueTween, and getVolume gives the level the music should play at now.
/// </summary>
public class AudioMixer : MonoBehaviour
{
	public static AudioMixer instance;

	private float musicLevel = 1f;
	public bool noMusic = false;
	private bool fadeStarted = false;

	public static AudioMixer Instance
	{
		get
		{
			return instance;
		}
	}

	public float MusicLvl
	{
		get
		{
			return musicLevel;
		}
		set
		{
			musicLevel = value;
			fadeStarted = false;
		}
	}

	public void Awake ()
	{
	
		AudioMixer.instance = this;
	
	}

	/// <summary>
	/// Runs on real time, so a fade goes on while the game is frozen.
	/// </summary>
	public void startFade (float from, float to, float seconds)
	{
	
		ValueTween.Instance.startTween(from, to, seconds);
		fadeStarted = true;
	
	}

	/// <summary>
	/// The faded level, which stays at the fade's end value once it is over; MusicLvl when no
	/// fade has run since it was last set.
	/// </summary>
	public float getVolume ()
	{
	
		if (fadeStarted) return ValueTween.Instance.getValue();
		
		return musicLevel;
	
	}
}
