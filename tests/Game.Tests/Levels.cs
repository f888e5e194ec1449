using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scenes the tests play, as a level holds them, and drives the stand-in's loop.
/// </summary>
static class Levels
{
	public const float Frame = 1f / 60f;

	/// <summary>A new run of the game: an empty engine, a fresh save file and the session's statics.</summary>
	public static void NewSession()
	{
		Engine.Reset();
		string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".prefs");
		PlayerPrefs.FilePath = prefs;
		UnityEngine.Random.seed = 1;
		SettingsHandler.superMax = false;
		SettingsHandler.speedMode = false;
		SettingsHandler.fullMarker = false;
		SetStatic(typeof(SettingsHandler), "cheatCodeEntered", false);
		SetStatic(typeof(CheatCodeChecker), "typedKeys", "");
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	/// <summary>The save as StartGame makes it: the component's Awake, then Init reads or creates the save.</summary>
	public static SaveHandler StartSave()
	{
		new GameObject("SavegameHandler").AddComponent(typeof(SaveHandler));
		SaveHandler.instance.Init();
		return SaveHandler.instance;
	}

	/// <summary>The next run of the game: a new engine over the same save file, and its save.</summary>
	public static SaveHandler Restart()
	{
		string file = PlayerPrefs.FilePath;
		Engine.Reset();
		PlayerPrefs.FilePath = file;
		return StartSave();
	}

	/// <summary>Loads a scene built by build as the only level, and runs its first frame.</summary>
	public static void Load(Action build)
	{
		Engine.RegisterLevel("level", build);
		Application.LoadLevel(0);
		Engine.Frame();
	}

	public static void Frames(int count)
	{
		Engine.Frame(count);
	}

	public static void Seconds(float seconds)
	{
		Engine.Frame((int)Math.Ceiling(seconds * 60));
	}

	/// <summary>Runs frames until done holds; fails after max frames.</summary>
	public static void Until(Func<bool> done, int max = 3000)
	{
		for (int i = 0; i < max && !done(); i++)
			Engine.Frame();
		Assert.True(done(), "the condition was not reached in " + max + " frames");
	}

	public static GameObject Prefab(string name, params Type[] components)
	{
		return Engine.Prefab(() => new GameObject(name, components));
	}

	public static T Add<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return (T)go.AddComponent(typeof(T));
	}

	public static BoxCollider Box(string name, Vector3 position, Vector3 size)
	{
		BoxCollider box = Add<BoxCollider>(name, position);
		box.size = size;
		return box;
	}

	/// <summary>
	/// The screen pixel at which a camera (the level's, unless given) sees a world point: the
	/// engine's perspective, a field of view of 60 degrees and the screen's aspect.
	/// </summary>
	public static Vector3 Screen(Vector3 world, Camera cam = null)
	{
		cam = cam ?? GameHandler.instance.cam;
		Vector3 local = Quaternion.Inverse(cam.transform.rotation) * (world - cam.transform.position);
		float halfHeight = local.z * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float halfWidth = halfHeight * UnityEngine.Screen.width / UnityEngine.Screen.height;
		return new Vector3((local.x / halfWidth + 1) * 0.5f * UnityEngine.Screen.width, (local.y / halfHeight + 1) * 0.5f * UnityEngine.Screen.height, local.z);
	}

	public static Drawing[] Drawings()
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(Drawing)), o => (Drawing)o);
	}

	/// <summary>The engine's trigger message when other (Max, unless given) enters the zone.</summary>
	public static void Enter(Component zone, Component other = null)
	{
		Collider body = other != null ? other.collider : GameHandler.instance.max.collider;
		zone.SendMessage("OnTriggerEnter", body, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The level's sound rig: the microphone, and the sound controller with its metronome, mixer and looper.</summary>
	public static MusicLooperWii SoundRig()
	{
		new GameObject("Microphone");
		GameObject controller = new GameObject("soundController", typeof(AudioMixer));
		((Metronom)controller.AddComponent(typeof(Metronom))).bpm = 120;
		MusicLooperWii looper = Add<MusicLooperWii>("soundLooper", Vector3.zero);
		looper.transform.parent = controller.transform;
		looper.musicPlayer = Prefab("musicPlayer", typeof(AudioSource));
		looper.musicLoop = new AudioClip("loop", 8);
		return looper;
	}

	public static void Press(string button)
	{
		Input.SetButton(button, true);
		Engine.Frame();
		Input.SetButton(button, false);
		Engine.Frame();
	}

	public static void MouseTo(Vector3 world)
	{
		Vector3 p = Screen(world);
		Input.SetMousePosition(p.x, p.y);
	}

	/// <summary>
	/// Holds a mouse button and moves the pen through the points, a few frames each, then lets go.
	/// </summary>
	public static void Stroke(int button, params Vector3[] points)
	{
		MouseTo(points[0]);
		Engine.Frame();
		Input.SetMouseButton(button, true);
		foreach (Vector3 p in points)
		{
			MouseTo(p);
			Frames(3);
		}
		Input.SetMouseButton(button, false);
		Frames(2);
	}

	/// <summary>
	/// A game level: the camera platform with the GameHandler's camera, the pen and its camera,
	/// Max on the ground, hints, tools, the activity area and the start fade. Max stands at x 0;
	/// the drawing plane is z 0, seen from z -100.
	/// </summary>
	public class Game
	{
		public GameHandler handler;
		public Pen pen;
		public Max max;

		public Game(Action extra = null)
		{
			Load(() =>
			{
				Box("Ground", new Vector3(0, -1, 0), new Vector3(400, 2, 20));

				max = Add<Max>("Max", new Vector3(0, 3, 0));
				Build(max.gameObject);

				GameObject platform = new GameObject("CameraPlatform");
				platform.AddComponent(typeof(CameraScroller));
				GameObject camObject = new GameObject("Main Camera");
				camObject.tag = "MainCamera";
				camObject.transform.parent = platform.transform;
				camObject.transform.localPosition = new Vector3(0, 0, -100);
				camObject.AddComponent(typeof(Camera));
				Message message = (Message)camObject.AddComponent(typeof(Message));
				camObject.AddComponent(typeof(Score));
				new GameObject("Listener", typeof(AudioListener)).transform.parent = camObject.transform;

				GameObject fadeCam = new GameObject("Fade Camera", typeof(Camera));
				fadeCam.transform.parent = platform.transform;
				new GameObject("Start Fade", typeof(MeshRenderer), typeof(CopyScreen)).transform.parent = fadeCam.transform;
				GameObject black = new GameObject("Black", typeof(MeshRenderer), typeof(AlphaTween));
				black.transform.parent = platform.transform;

				GameObject penCam = new GameObject("Pen Camera", typeof(Camera));
				penCam.transform.position = new Vector3(0, 0, -100);

				pen = Add<Pen>("Pen", Vector3.zero);
				pen.gameObject.AddComponent(typeof(MeshRenderer));
				pen.drawingAttributes = (DrawingAttributes)pen.gameObject.AddComponent(typeof(DrawingAttributes));
				pen.drawingAttributes.densityScaleFactor = 1;
				pen.drawingAttributes.material = new Material();
				pen.drawingAttributes.notPhysicalYet = new Material();
				pen.inkCapacity = 100;
				new GameObject("Ink", typeof(MeshRenderer), typeof(Ink)).transform.parent = pen.transform;
				pen.penEnd = new GameObject("Pen End");
				pen.penEnd.transform.parent = pen.transform;
				pen.lookPoint = pen.penEnd;
				pen.combineCircle = Prefab("Combine Circle", typeof(MeshRenderer));
				pen.drawingPrefab = Prefab("Drawing", typeof(Rigidbody));

				new GameObject("Hints", typeof(Hints));
				new GameObject("Tools", typeof(Tools));
				new GameObject("Activity Area", typeof(ActivityArea));
				GameObject hud = new GameObject("Hud", typeof(TextMesh), typeof(Hud));
				((Hud)hud.GetComponent(typeof(Hud))).bulb = (Renderer)new GameObject("Bulb", typeof(MeshRenderer)).renderer;

				if (extra != null)
					extra();

				// The hub comes last here; the engine wakes the whole level only once it stands.
				handler = (GameHandler)camObject.AddComponent(typeof(GameHandler));
				handler.timeSpeed = 1;
				handler.message = message;
				handler.penCam = (Camera)penCam.camera;
				handler.fadeToBlack = (AlphaTween)black.GetComponent(typeof(AlphaTween));
				handler.ingameMenu = Prefab("Ingame Menu", typeof(IngameMenu));
				handler.maxPrefab = Engine.Prefab(() => Build(new GameObject("Max", typeof(Max))));
			});
		}

		// Max's body: a capsule three units tall each way, resting on the ground, with his sounds.
		static GameObject Build(GameObject hero)
		{
			hero.AddComponent(typeof(MaxSounds));
			hero.AddComponent(typeof(Rigidbody));
			CapsuleCollider body = (CapsuleCollider)hero.AddComponent(typeof(CapsuleCollider));
			body.radius = 1.5f;
			body.height = 6;
			return hero;
		}

		/// <summary>Presses Pause to leave the start screen and waits until play has begun.</summary>
		public void Begin()
		{
			Frames(10);
			Press("Pause");
			Until(() => !handler.lockControls && !handler.beginGamePauseMode);
		}
	}
}
