using UnityEngine;

/// <summary>
/// Plays this object's AudioSource, at a volume that falls off with the distance to the level's
/// audio listener and is silent from soundDist on. With externalControl the source never loops
/// itself (Tools.AddSound) and a looping sound is started again here when it ends; otherwise
/// looping is handed to the source.
/// </summary>
public class Audio : MonoBehaviour
{
	public bool looping;
	public bool autoPlay;
	public float volume = 1;
	public int soundDist = 200;
	public bool externalControl;
	
	/// <summary>
	/// Held by another script: the sound plays while it is set and stops when it is cleared.
	/// </summary>
	public bool play;
	
	public bool randomPitch;
	public float pitchRandomness;
	
	private bool playing;
	private bool playRequested;
	private bool autoPlayed;
	
	void Update()
	{
		SetVolume();
		
		// Checked here rather than in Start, since the owner may set autoPlay in its own Start.
		if (autoPlay && !autoPlayed)
		{
			autoPlayed = true;
			PlaySound();
		}
		
		if (play && !audio.isPlaying)
		{
			PlaySound();
		}
		if (!play && playRequested)
		{
			StopSound();
		}
		playRequested = play;
		
		if (externalControl)
		{
			if (playing && !audio.isPlaying)
			{
				if (looping) PlaySound();
				else playing = false;
			}
		} else {
			audio.loop = looping;
		}
	}
	
	private void SetVolume()
	{
		float vol = volume;
		
		if (GameHandler.instance != null && GameHandler.instance.audioListener != null)
		{
			Vector2 pA = new Vector2(transform.position.x, transform.position.y);
			Vector2 pB = new Vector2(GameHandler.instance.audioListener.transform.position.x, GameHandler.instance.audioListener.transform.position.y);
			float dist = Vector2.Distance(pA, pB);
			// Linear falloff as in WaitForMetronome, but never below 0: 50 units away with soundDist
			// 200 gives 0.75.
			vol = Mathf.Clamp((dist / soundDist * -1) + 1, 0, 1) * volume;
		}
		
		audio.volume = vol;
	}
	
	public void PlaySound()
	{
		if (randomPitch) audio.pitch = 1 + Random.Range(-pitchRandomness, pitchRandomness);
		audio.Play();
		playing = true;
	}
	
	public void StopSound()
	{
		audio.Stop();
		playing = false;
	}
}
