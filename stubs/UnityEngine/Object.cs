// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), the life-cycle messages and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}

	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return id;
		}

		// The engine's "fake null": a destroyed object equals null and converts to false.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a;
			bool bNull = !b;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Scene.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Scene.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!obj)
				return;
			Scene.pendingDestroys.Add(new Scene.PendingDestroy { target = obj, time = Time.time + t });
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component)
				go = ((Component)target).gameObject;
			if (go)
				go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (!go || !go.active)
					continue;
				if (type.IsInstanceOfType(go))
					result.Add(go);
				foreach (Component c in go.components)
				{
					if (c && type.IsInstanceOfType(c))
						result.Add(c);
				}
			}
			return result.ToArray();
		}

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			return FindObjectsOfType(type);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool isActive = true;
		Transform objectTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] componentTypes) : this(name, true)
		{
			foreach (Type t in componentTypes)
				AddComponent(t);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			objectTransform = new Transform();
			objectTransform.owner = this;
			components.Add(objectTransform);
			if (register && !Scene.buildingPrefab)
				Scene.objects.Add(this);
		}

		public Transform transform
		{
			get { return objectTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		// Per object, as in the old engine: a parent's flag does not switch its children.
		public bool active
		{
			get { return isActive && !destroyed; }
			set
			{
				if (isActive == value)
					return;
				isActive = value;
				if (value)
					Scene.Activate(this);
				else
					Scene.Deactivate(this);
			}
		}

		internal void SetActiveSilently(bool state)
		{
			isActive = state;
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(rc.type) == null)
					AddComponent(rc.type);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			if (active && !Scene.buildingPrefab)
				Scene.Wake(c);
			return c;
		}

		public Component AddComponent(string className)
		{
			return AddComponent(Scene.FindType(className));
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (c && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c && c.GetType().Name == type)
					return c;
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			foreach (Component c in components)
			{
				if (c && type.IsInstanceOfType(c))
					result.Add(c);
			}
			return result.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			// Inactive children are searched too, unlike Unity's GetComponentInChildren, which
			// skips inactive objects by default.
			Component[] found = GetComponentsInChildren(type);
			return found.Length > 0 ? found[0] : null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			// Collects from this object and every descendant, active or not, in depth-first order;
			// Unity's GetComponentsInChildren(Type) leaves inactive objects out unless asked to
			// include them.
			List<Component> result = new List<Component>(GetComponents(type));
			for (int i = 0; i < transform.childCount; i++)
				result.AddRange(transform.GetChild(i).gameObject.GetComponentsInChildren(type));
			return result.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!active)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && c)
					received |= Scene.Call(c, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				// The name is compared whole, so a path such as "a/b" never matches here, whereas
				// Unity's GameObject.Find follows it down the hierarchy.
				if (go.active && go.name == name)
					return go;
			}
			return null;
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); } }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			// Write-only in this stub; Unity's Component.tag can also be read.
			set { owner.tag = value; }
		}

		// The old engine's alias for the object's active flag.
		public bool active
		{
			set { owner.active = value; }
		}

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Camera camera { get { return owner.camera; } }
		public Collider collider { get { return owner.collider; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }

		// Stand-in components get this when their object comes alive (the engine's own wake-up).
		internal virtual void OnAwakeInternal()
		{
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (owner != null && owner.active && Scene.IsAwake(this))
					Scene.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool waitsForFixedUpdate;
		internal bool done;
	}

	public class WaitForFixedUpdate
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Scene.invokes.Add(new Scene.PendingInvoke { target = this, method = methodName, time = Time.time + time });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = this };
			Scene.coroutines.Add(co);
			// On a destroyed or inactive object the routine is dropped silently here, whereas
			// Unity logs an error and does not start it.
			Scene.Step(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Scene.coroutines)
			{
				if (ReferenceEquals(co.owner, this))
					co.done = true;
			}
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
		}

		static float Divide(float a, float b)
		{
			return b == 0 ? a : a / b;
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public int GetChildCount()
		{
			return children.Count;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			// Only direct children and exact names match; Unity's Transform.Find also follows "/"
			// paths down the hierarchy.
			foreach (Transform child in children)
			{
				if (child.name == name)
					return child;
			}
			return null;
		}
	}

	/// <summary>
	/// The live scene: every object, the pending destroys, invokes and coroutines, and the calls
	/// into scripts by name.
	/// </summary>
	internal static class Scene
	{
		internal class PendingDestroy
		{
			public Object target;
			public float time;
		}

		internal class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		// While a level loads, components wake only once the whole level stands.
		internal static bool loading;
		internal static readonly List<Component> deferred = new List<Component>();
		internal static bool buildingPrefab;

		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		internal static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go, false);
			objects.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			deferred.Clear();
			loading = false;
			buildingPrefab = false;
		}

		internal static void Load(System.Action build)
		{
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			Component[] woken = deferred.ToArray();
			deferred.Clear();
			foreach (Component c in woken)
			{
				if (c && c.gameObject.active)
					Wake(c);
			}
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
				if (found != null && typeof(Component).IsAssignableFrom(found))
					break;
				found = null;
			}
			if (found == null)
				throw new ArgumentException("No component class named " + name);
			typeCache[name] = found;
			return found;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
						list.Add(m);
				}
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		// Calls a method by name with no or one parameter; true when the component has it.
		internal static bool Call(Component c, string name, object value, bool passValue)
		{
			MethodInfo[] methods = Methods(c.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo method = methods[0];
			foreach (MethodInfo m in methods)
			{
				if ((m.GetParameters().Length == 1) == (passValue && value != null))
				{
					method = m;
					break;
				}
			}
			object[] args = null;
			if (method.GetParameters().Length == 1)
			{
				Type pt = method.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg == null && pt.IsValueType)
					arg = Activator.CreateInstance(pt);
				else if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
					arg = Convert.ChangeType(arg, pt);
				args = new object[] { arg };
			}
			try
			{
				object result = method.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour)
					((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		// The loop's own calls: an exception is logged and the loop goes on.
		internal static void Message(Component c, string name)
		{
			try
			{
				Call(c, name, null, false);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}

		internal static bool IsAwake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			return mb == null || mb.awoken;
		}

		// Awake, then OnEnable, for a component on an active object.
		internal static void Wake(Component c)
		{
			if (loading)
			{
				deferred.Add(c);
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				c.OnAwakeInternal();
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Message(mb, "Awake");
			}
			if (mb.enabled && mb && mb.gameObject.active)
				Message(mb, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is Transform)
					continue;
				Wake(c);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && mb.enabled)
					Message(mb, "OnDisable");
			}
		}

		internal static void DestroyNow(Object obj, bool callMessages)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject, callMessages);
				foreach (Component c in go.components.ToArray())
					DestroyNow(c, callMessages);
				if (go.transform.parentTransform != null)
					go.transform.parentTransform.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = (Component)obj;
			MonoBehaviour mb = comp as MonoBehaviour;
			if (callMessages && mb != null && mb.awoken && comp.gameObject.active)
			{
				if (mb.enabled)
					Message(mb, "OnDisable");
				Message(mb, "OnDestroy");
			}
			if (comp is Transform)
			{
				comp.destroyed = true;
				return;
			}
			comp.gameObject.components.Remove(comp);
			comp.destroyed = true;
		}

		internal static void Step(Coroutine co)
		{
			if (co.done)
				return;
			if (!co.owner || !co.owner.gameObject.active)
			{
				co.done = true;
				return;
			}
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
				co.waitsForFixedUpdate = co.routine.Current is WaitForFixedUpdate;
			}
			catch (Exception e)
			{
				co.done = true;
				Debug.LogError(e);
			}
		}

		// Copies a whole hierarchy; references into it point at the copies.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject;
			if (source == null)
				source = ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.instance);
			List<GameObject> copies = new List<GameObject>();
			GameObject copy = CopyObject(source, null, map, copies);
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			foreach (GameObject go in copies)
			{
				if (go.active)
					Activate(go);
			}
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> copies)
		{
			GameObject copy = new GameObject(source.name, false);
			objects.Add(copy);
			copies.Add(copy);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveSilently(source.active);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyObject(child.gameObject, copy.transform, map, copies);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.Name == "owner")
						continue;
					// Public fields marked NonSerialized are copied here too, while Unity's
					// Instantiate leaves them at the new instance's own values.
					bool gameField = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (engineType || t.Assembly == typeof(Object).Assembly)
					{
						if (f.Name == "awoken" || f.Name == "started")
							continue;
						f.SetValue(to, CopyValue(f.GetValue(from), map, true));
					}
					else if (gameField && Serialized(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map, false));
				}
			}
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray)
				return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serialized(t.GetGenericArguments()[0]);
			// Any struct counts as copyable here, while Unity serializes a custom struct only when
			// it is marked Serializable.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool deep)
		{
			if (value == null)
				return null;
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				if (map.TryGetValue(obj, out mapped))
					return mapped;
				if (obj is Material && deep)
					return new Material((Material)obj);
				return obj;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, deep), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map, deep));
				return copy;
			}
			return value;
		}

		class ReferenceComparer : IEqualityComparer<Object>
		{
			internal static readonly ReferenceComparer instance = new ReferenceComparer();

			public bool Equals(Object a, Object b)
			{
				return ReferenceEquals(a, b);
			}

			public int GetHashCode(Object o)
			{
				return o.GetInstanceID();
			}
		}
	}
}
