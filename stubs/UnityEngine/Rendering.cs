// Stand-in for the Unity engine: rendering as data. Nothing is drawn; renderers, materials, line
// renderers, text meshes, cameras and the legacy particles hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			renderQueue = source.renderQueue;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 value;
			return offsets.TryGetValue(propertyName, out value) ? value : Vector2.zero;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			scales[propertyName] = scale;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 value;
			return scales.TryGetValue(propertyName, out value) ? value : new Vector2(1, 1);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] rendererMaterials = new Material[0];

		public Material material
		{
			get
			{
				if (rendererMaterials.Length == 0)
					rendererMaterials = new Material[] { new Material() };
				return rendererMaterials[0];
			}
			set
			{
				if (rendererMaterials.Length == 0)
					rendererMaterials = new Material[1];
				rendererMaterials[0] = value;
			}
		}

		public Material[] materials
		{
			set { rendererMaterials = value; }
		}

		public Material[] sharedMaterials
		{
			get { return rendererMaterials; }
			set { rendererMaterials = value; }
		}

		// A unit mesh around the object, scaled with it.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		List<Vector3> positions = new List<Vector3>();

		// Nothing is drawn, so the width is not kept.
		public void SetWidth(float start, float end)
		{
		}

		public void SetVertexCount(int count)
		{
			while (positions.Count < count)
				positions.Add(Vector3.zero);
			if (positions.Count > count)
				positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera cam = (Camera)o;
					if (cam.enabled && cam.gameObject.tag == "MainCamera")
						return cam;
				}
				return null;
			}
		}

		public float aspect
		{
			get { return Screen.width / (float)Screen.height; }
		}

		// The point on the plane at distance z in front of the camera, in camera space.
		Vector3 ScreenToCamera(Vector3 position, float z)
		{
			float halfHeight = z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * aspect;
			float nx = position.x / Screen.width * 2 - 1;
			float ny = position.y / Screen.height * 2 - 1;
			return new Vector3(nx * halfWidth, ny * halfHeight, z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ScreenToCamera(position, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * ScreenToCamera(position, 1));
		}
	}

	public struct Particle
	{
		public float energy;
		public float size;
		public Color color;
	}

	// Legacy particles as data: nothing is emitted or moved.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize;
		public float maxSize;
		public float minEnergy;
		public float maxEnergy;
		public float minEmission;
		public float maxEmission;
		Particle[] particleArray = new Particle[0];

		// As in the engine, reading gives a copy and writing copies the array in.
		public Particle[] particles
		{
			get { return (Particle[])particleArray.Clone(); }
			set { particleArray = (Particle[])value.Clone(); }
		}
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
		public Vector3 force;
	}
}
