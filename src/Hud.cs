using UnityEngine;

/// <summary>
/// Pickup counter on screen: the "n/max" text in this object's TextMesh and a bulb whose light
/// shows the share of pickups taken.
/// </summary>
public class Hud : MonoBehaviour
{
	public Renderer bulb;
	public float lightInBulp;
	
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
	
	/// <summary>
	/// 0 is dark, 1 is full light.
	/// </summary>
	public void SetLight(float fraction)
	{
		lightInBulp = fraction;
		
		Color bulbColor = bulb.material.color;
		bulbColor.a = lightInBulp;
		bulb.material.color = bulbColor;
	}
}
