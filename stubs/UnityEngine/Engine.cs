// Stand-in for the Unity engine: the player loop and level registry (stand-in only, for the
// host), Application, Time, Debug, Gizmos and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Stand-in only: the host registers the levels, runs frames and resets everything.
	/// </summary>
	public static class Engine
	{
		const float frameTime = 1f / 60f;

		static readonly List<string> levelNames = new List<string>();
		static readonly List<Action> levelBuilders = new List<Action>();
		internal static int pendingLevel = -1;
		static float fixedTimeLeft;
		static GameObject mouseOver;

		/// <summary>Every error logged since the last Reset, exceptions in callbacks included.</summary>
		public static readonly List<string> errors = new List<string>();

		/// <summary>Levels go in build order: the first registered is index 0.</summary>
		public static void RegisterLevel(string name, Action build)
		{
			levelNames.Add(name);
			levelBuilders.Add(build);
		}

		/// <summary>
		/// An asset such as a prefab: the objects that build makes stay out of the scene and
		/// asleep, and Instantiate copies them into it.
		/// </summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			Scene.buildingPrefab = true;
			try
			{
				return build();
			}
			finally
			{
				Scene.buildingPrefab = false;
			}
		}

		public static void Reset()
		{
			Scene.Clear();
			levelNames.Clear();
			levelBuilders.Clear();
			pendingLevel = -1;
			fixedTimeLeft = 0;
			mouseOver = null;
			errors.Clear();
			Application.loadedLevel = 0;
			Application.targetFrameRate = -1;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Physics.Reset();
		}

		internal static int LevelIndex(string name)
		{
			return levelNames.IndexOf(name);
		}

		internal static int LevelCount
		{
			get { return levelNames.Count; }
		}

		public static void Frame(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}

		public static void Frame()
		{
			Input.BeginFrame();
			// Real time here grows by a fixed 1/60 s per frame, not by the wall clock as in Unity,
			// so every frame spans the same real time.
			Time.realtimeSinceStartup += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			AudioSource.Advance(frameTime);

			StartPending();
			fixedTimeLeft += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (Time.timeScale > 0 && fixedTimeLeft >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				foreach (Coroutine co in Scene.coroutines.ToArray())
				{
					if (co.waitsForFixedUpdate)
						Scene.Step(co);
				}
				StartPending();
			}
			Time.deltaTime = frameDelta;

			RunInvokes();
			foreach (Coroutine co in Scene.coroutines.ToArray())
			{
				if (!co.waitsForFixedUpdate)
					Scene.Step(co);
			}
			Scene.coroutines.RemoveAll(co => co.done);

			StartPending();
			Broadcast("Update");
			StartPending();
			Broadcast("LateUpdate");
			foreach (GameObject go in Scene.objects.ToArray())
			{
				Renderer r = go.renderer;
				// Every active object with an enabled renderer gets OnWillRenderObject each frame
				// here; Unity sends it only when a camera is about to render the object.
				if (go.active && r && r.enabled)
					SendToBehaviours(go, "OnWillRenderObject");
			}
			Broadcast("OnGUI");
			MouseMessages();
			EndFrame();
			Input.EndFrame();
		}

		static void StartPending()
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (!go.active)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb && mb.awoken && !mb.started && mb.enabled && go.active)
					{
						mb.started = true;
						Scene.Message(mb, "Start");
					}
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (!go || !go.active)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb && mb.started && mb.enabled && go.active)
						Scene.Message(mb, message);
				}
			}
		}

		static void SendToBehaviours(GameObject go, string message)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && c && ((MonoBehaviour)c).enabled)
					Scene.Message(c, message);
			}
		}

		static void RunInvokes()
		{
			foreach (Scene.PendingInvoke inv in Scene.invokes.ToArray())
			{
				if (inv.time > Time.time + 1e-6f)
					continue;
				Scene.invokes.Remove(inv);
				if (inv.target)
					Scene.Message(inv.target, inv.method);
			}
		}

		static void MouseMessages()
		{
			GameObject hitObject = null;
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, -1))
				hitObject = hit.collider.gameObject;
			if (mouseOver && mouseOver != hitObject)
				SendToBehaviours(mouseOver, "OnMouseExit");
			mouseOver = hitObject;
			if (!hitObject)
				return;
			SendToBehaviours(hitObject, "OnMouseOver");
			if (Input.GetMouseButtonDown(0))
				SendToBehaviours(hitObject, "OnMouseDown");
			// Unity sends OnMouseUp to the object that got OnMouseDown, wherever the cursor is on
			// release; here the release goes to whatever is under the cursor, or to nothing.
			if (Input.GetMouseButtonUp(0))
				SendToBehaviours(hitObject, "OnMouseUp");
		}

		static void EndFrame()
		{
			foreach (Scene.PendingDestroy pd in Scene.pendingDestroys.ToArray())
			{
				if (pd.time > Time.time + 1e-6f)
					continue;
				Scene.pendingDestroys.Remove(pd);
				Scene.DestroyNow(pd.target, true);
			}
			if (pendingLevel < 0)
				return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (go && go.transform.parent == null && !go.dontDestroyOnLoad)
					Scene.DestroyNow(go, true);
			}
			Scene.invokes.RemoveAll(inv => !inv.target);
			Application.loadedLevel = level;
			if (levelBuilders[level] != null)
				Scene.Load(levelBuilders[level]);
		}
	}

	public enum RuntimePlatform
	{
		OSXWebPlayer,
		WindowsWebPlayer,
		WiiPlayer,
		LinuxPlayer
	}

	public static class Application
	{
		public static int loadedLevel;
		public static int targetFrameRate = -1;

		// A desktop player, never a web player; the web player's page values are empty.
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string srcValue
		{
			get { return ""; }
		}

		public static string absoluteURL
		{
			get { return ""; }
		}

		// The load happens at the end of the frame.
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.LevelCount)
			{
				Debug.LogError("Level " + index + " is not registered");
				return;
			}
			Engine.pendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			int index = Engine.LevelIndex(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			Engine.pendingLevel = index;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup;
		public static float timeScale = 1;

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			fixedDeltaTime = 0.02f;
			realtimeSinceStartup = 0;
			timeScale = 1;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Engine.errors.Add("" + message);
			Console.Error.WriteLine("Error: " + message);
		}

		/// <summary>
		/// Draws nothing in this stub; Unity shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color;

		/// <summary>
		/// Gizmos draw nothing here; in Unity they show in the Scene view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		/// <summary>Stand-in only: the file the values are kept in; setting it reads the file.</summary>
		public static string FilePath
		{
			get { return path; }
			set
			{
				path = value;
				values = new Dictionary<string, string>();
				if (path != null && File.Exists(path))
					values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			// Each set writes the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			if (path != null)
				File.WriteAllText(path, JsonSerializer.Serialize(values));
		}
	}
}
