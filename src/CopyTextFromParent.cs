using UnityEngine;

/// <summary>
/// Outline copy of a text: shows its parent's ChangeText text in its own TextMesh each frame.
/// </summary>
public class CopyTextFromParent : MonoBehaviour
{
	ChangeText parentText;
	TextMesh textMesh;
	
	void Start()
	{
		parentText = (ChangeText) transform.parent.GetComponent(typeof(ChangeText));
		textMesh = (TextMesh) GetComponent(typeof(TextMesh));
	}
	
	void Update()
	{
		textMesh.text = parentText.text;
	}
}
