using UnityEngine;

/// <summary>
/// Surface data: the sound a thing makes when something lands or walks on it.
/// </summary>
public class ObjectAttributes : MonoBehaviour
{
	public AudioClip walkSound;
}
