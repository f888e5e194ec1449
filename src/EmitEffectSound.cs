using UnityEngine;

/// <summary>
/// One-shot sound object: plays its sound once and removes the object when the sound has ended.
/// </summary>
public class EmitEffectSound : MonoBehaviour
{
	void Start()
	{
		((Audio) GetComponent(typeof(Audio))).PlaySound();
	}
	
	void Update()
	{
		if (!audio.isPlaying) Destroy(gameObject);
	}
}
