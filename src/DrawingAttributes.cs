using UnityEngine;

/// <summary>
/// Look and physics settings the pen gives each new drawing.
/// </summary>
public class DrawingAttributes : MonoBehaviour
{
	public float zDepth;
	public Material notPhysicalYet;
	public Material material;
	public int layer;
	public PhysicMaterial physicsMaterial;
	public AudioClip fallSound;
	public GameObject particleOnDeleteEffect;
	public GameObject particleEffect;
	public float densityScaleFactor;
}
