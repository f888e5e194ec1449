using UnityEngine;

/// <summary>
/// Text shown in this object's TextMesh.
/// </summary>
public class ChangeText : MonoBehaviour
{
	public string text
	{
		get
		{
			return ((TextMesh) GetComponent(typeof(TextMesh))).text;
		}
		set
		{
			((TextMesh) GetComponent(typeof(TextMesh))).text = value;
		}
	}
}
