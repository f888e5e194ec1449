// Stand-in for the Unity engine: plain physics with no simulation. Colliders answer ray, line
// and sphere queries; rigidbodies and joints hold their values; collision and trigger messages
// come from the host, with a Collision it builds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	/// <summary>Built by the host and sent with OnCollisionEnter, as the engine would.</summary>
	public class Collision
	{
		public Vector3 relativeVelocity;
		public Vector3 impactForceSum;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collider collider;

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		public bool detectCollisions = true;

		// A force applied over one physics step.
		public void AddForce(Vector3 force)
		{
			// Unlike Unity, which adds force/mass*fixedDeltaTime to the velocity at its next
			// physics step and leaves kinematic bodies alone, this stub changes velocity at once,
			// whatever isKinematic is, and that velocity moves nothing.
			velocity += force / mass * Time.fixedDeltaTime;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			// Unlike Unity, which also applies a torque from the offset of position to the centre
			// of mass, this stub drops position and leaves angularVelocity unchanged.
			AddForce(force);
		}

		/// <summary>
		/// An empty body: nothing sleeps in this stub, while Unity wakes a sleeping body here.
		/// </summary>
		public void WakeUp()
		{
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		/// <summary>The nearest rigidbody on this object or its parents.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.rigidbody;
					if (rb)
						return rb;
				}
				return null;
			}
		}

		/// <summary>
		/// A zero-size box at the object's position in this stub, where Unity gives the world-space
		/// box around the collider's real shape.
		/// </summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// Distance along a normalized ray to where it enters this collider; a ray that starts
		// inside does not hit.
		internal virtual bool Raycast(Vector3 origin, Vector3 direction, out float distance)
		{
			// A collider whose type does not override this and OverlapsSphere is never found by
			// Raycast, Linecast, OverlapSphere or CheckSphere in this stub, while Unity tests its
			// real shape.
			distance = 0;
			return false;
		}

		internal virtual bool OverlapsSphere(Vector3 center, float radius)
		{
			return false;
		}

		internal static bool SphereEntry(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance)
		{
			Vector3 oc = origin - center;
			float b = Vector3.Dot(oc, direction);
			float c = Vector3.Dot(oc, oc) - radius * radius;
			float h = b * b - c;
			distance = -b - Mathf.Sqrt(Mathf.Max(h, 0));
			return h >= 0 && c > 0 && distance >= 0;
		}

		internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len = Vector3.Dot(ab, ab);
			if (len == 0)
				return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		Vector3 HalfExtents
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			}
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 h = HalfExtents;
				Quaternion r = transform.rotation;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
					b.Encapsulate(transform.TransformPoint(center) + r * corner);
				}
				return b;
			}
		}

		internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance)
		{
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (origin - transform.TransformPoint(center));
			Vector3 d = inverse * direction;
			Vector3 h = HalfExtents;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			distance = 0;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float ha = axis == 0 ? h.x : axis == 1 ? h.y : h.z;
				if (Mathf.Abs(da) < 1e-9f)
				{
					if (oa < -ha || oa > ha)
						return false;
					continue;
				}
				float t1 = (-ha - oa) / da;
				float t2 = (ha - oa) / da;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far)
					return false;
			}
			if (near < 0)
				return false;
			distance = near;
			return true;
		}

		internal override bool OverlapsSphere(Vector3 point, float radius)
		{
			Vector3 q = Quaternion.Inverse(transform.rotation) * (point - transform.TransformPoint(center));
			Vector3 h = HalfExtents;
			Vector3 closest = new Vector3(Mathf.Clamp(q.x, -h.x, h.x), Mathf.Clamp(q.y, -h.y, h.y), Mathf.Clamp(q.z, -h.z, h.z));
			return (q - closest).sqrMagnitude <= radius * radius;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2); }
		}

		internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance)
		{
			return SphereEntry(origin, direction, transform.TransformPoint(center), WorldRadius, out distance);
		}

		internal override bool OverlapsSphere(Vector3 point, float r)
		{
			float reach = r + WorldRadius;
			return (point - transform.TransformPoint(center)).sqrMagnitude <= reach * reach;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		// 0, 1 and 2 lay the capsule along the local x, y and z axis.
		public int direction = 1;

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float a = direction == 0 ? s.y : s.x;
				float b = direction == 2 ? s.y : s.z;
				return radius * Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));
			}
		}

		void EndPoints(out Vector3 a, out Vector3 b)
		{
			Vector3 axis = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
			Vector3 s = transform.lossyScale;
			float axisScale = Mathf.Abs(direction == 0 ? s.x : direction == 1 ? s.y : s.z);
			float half = Mathf.Max(0, height * axisScale * 0.5f - WorldRadius);
			Vector3 c = transform.TransformPoint(center);
			Vector3 worldAxis = transform.rotation * axis;
			a = c - worldAxis * half;
			b = c + worldAxis * half;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 a, b;
				EndPoints(out a, out b);
				Vector3 r = Vector3.one * WorldRadius;
				Bounds bounds = new Bounds(a, Vector3.zero);
				bounds.Encapsulate(a - r);
				bounds.Encapsulate(a + r);
				bounds.Encapsulate(b - r);
				bounds.Encapsulate(b + r);
				return bounds;
			}
		}

		internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance)
		{
			Vector3 a, b;
			EndPoints(out a, out b);
			float r = WorldRadius;
			distance = 0;
			if ((ClosestOnSegment(origin, a, b) - origin).sqrMagnitude <= r * r)
				return false;
			float best = float.PositiveInfinity;
			Vector3 ba = b - a;
			Vector3 oa = origin - a;
			float baba = Vector3.Dot(ba, ba);
			float bard = Vector3.Dot(ba, dir);
			float baoa = Vector3.Dot(ba, oa);
			float k2 = baba - bard * bard;
			if (baba > 0 && k2 > 1e-9f)
			{
				// The side of the cylinder between the two caps.
				float k1 = baba * Vector3.Dot(oa, dir) - baoa * bard;
				float k0 = baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba;
				float h = k1 * k1 - k2 * k0;
				if (h >= 0)
				{
					float t = (-k1 - Mathf.Sqrt(h)) / k2;
					float y = baoa + t * bard;
					if (t >= 0 && y > 0 && y < baba)
						best = t;
				}
			}
			float ts;
			if (SphereEntry(origin, dir, a, r, out ts) && ts < best)
				best = ts;
			if (SphereEntry(origin, dir, b, r, out ts) && ts < best)
				best = ts;
			if (float.IsPositiveInfinity(best))
				return false;
			distance = best;
			return true;
		}

		internal override bool OverlapsSphere(Vector3 point, float r)
		{
			Vector3 a, b;
			EndPoints(out a, out b);
			float reach = r + WorldRadius;
			return (point - ClosestOnSegment(point, a, b)).sqrMagnitude <= reach * reach;
		}
	}

	public enum JointDriveMode
	{
		None,
		Velocity
	}

	public enum ConfigurableJointMotion
	{
		Locked,
		Free
	}

	public enum JointProjectionMode
	{
		PositionAndRotation
	}

	public struct JointDrive
	{
		public JointDriveMode mode;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
		public JointDrive xDrive;
		public Vector3 targetVelocity;
		public bool configuredInWorldSpace;
		public JointProjectionMode projectionMode;
		public float projectionAngle;
		public float projectionDistance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			ignored.Clear();
		}

		// Kept as a record only: nothing is simulated.
		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add((collider1.GetInstanceID(), collider2.GetInstanceID()));
		}

		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> result = new List<Collider>();
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (!go.active || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && col && col.enabled)
						result.Add(col);
				}
			}
			return result;
		}

		static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider col in Colliders(layerMask))
			{
				float d;
				if (col.Raycast(origin, dir, out d) && d <= distance && (!found || d < hitInfo.distance))
				{
					found = true;
					hitInfo.collider = col;
					hitInfo.distance = d;
					hitInfo.point = origin + dir * d;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Cast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider col in Colliders(layerMask))
			{
				if (col.OverlapsSphere(position, radius))
					result.Add(col);
			}
			return result.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			return OverlapSphere(position, radius, layerMask).Length > 0;
		}
	}
}
