// Stand-in for the Unity engine: Input (with stand-in-only setters for the host), KeyCode, GUI,
// GUIStyle, Font, Texture2D and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		M
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static string inputString = "";

		static readonly bool[] mouse = new bool[3];
		static readonly bool[] mouseBefore = new bool[3];
		static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		static readonly Dictionary<string, bool> buttonsBefore = new Dictionary<string, bool>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<KeyCode, bool> keys = new Dictionary<KeyCode, bool>();
		static readonly Dictionary<KeyCode, bool> keysBefore = new Dictionary<KeyCode, bool>();
		static string typed = "";

		// Stand-in only: the host's input. Down and Up hold for the frame in which the state changed.
		public static void SetMousePosition(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
		}

		public static void SetMouseButton(int button, bool down)
		{
			mouse[button] = down;
		}

		public static void SetButton(string name, bool down)
		{
			buttons[name] = down;
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			keys[key] = down;
		}

		/// <summary>Stand-in only: text typed before the next frame, seen in that frame's inputString.</summary>
		public static void Type(string text)
		{
			typed += text;
		}

		internal static void BeginFrame()
		{
			inputString = typed;
			typed = "";
		}

		internal static void EndFrame()
		{
			inputString = "";
			for (int i = 0; i < mouse.Length; i++)
				mouseBefore[i] = mouse[i];
			buttonsBefore.Clear();
			foreach (KeyValuePair<string, bool> pair in buttons)
				buttonsBefore[pair.Key] = pair.Value;
			keysBefore.Clear();
			foreach (KeyValuePair<KeyCode, bool> pair in keys)
				keysBefore[pair.Key] = pair.Value;
		}

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			inputString = "";
			typed = "";
			for (int i = 0; i < mouse.Length; i++)
				mouse[i] = mouseBefore[i] = false;
			buttons.Clear();
			buttonsBefore.Clear();
			axes.Clear();
			keys.Clear();
			keysBefore.Clear();
		}

		static bool State<T>(Dictionary<T, bool> states, T key)
		{
			bool value;
			return states.TryGetValue(key, out value) && value;
		}

		public static bool GetMouseButton(int button)
		{
			return mouse[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouse[button] && !mouseBefore[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !mouse[button] && mouseBefore[button];
		}

		public static bool GetButton(string name)
		{
			// An unknown button name reads false here, where Unity throws an ArgumentException.
			return State(buttons, name);
		}

		public static bool GetButtonDown(string name)
		{
			return State(buttons, name) && !State(buttonsBefore, name);
		}

		public static bool GetButtonUp(string name)
		{
			return !State(buttons, name) && State(buttonsBefore, name);
		}

		public static float GetAxis(string name)
		{
			float value;
			// An axis that was never set reads 0 in this stub, whereas Unity throws an
			// ArgumentException for an axis not set up in its input settings.
			return axes.TryGetValue(name, out value) ? value : 0;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !State(keys, key) && State(keysBefore, key);
		}
	}

	public class Font : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static int depth;

		// GUI rectangles count y down from the top of the screen.
		static bool Clicked(Rect position)
		{
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			return Input.GetMouseButtonUp(0) && position.Contains(mouse);
		}

		public static bool Button(Rect position, string text)
		{
			// Draws nothing and ignores text; true only in the frame the left button is released
			// over position.
			return Clicked(position);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			// Returns text unchanged, so typing never edits it, unlike Unity's field, which
			// applies keyboard input.
			return text;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool showCursor = true;
		public static bool fullScreen;

		public static Resolution currentResolution
		{
			// Always 1920 by 1080 in this stub; Unity reports the display's real resolution.
			get { return new Resolution { width = 1920, height = 1080 }; }
		}

		public static Resolution[] resolutions
		{
			get
			{
				int[,] sizes = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1920, 1080 } };
				Resolution[] result = new Resolution[sizes.GetLength(0)];
				for (int i = 0; i < result.Length; i++)
					result[i] = new Resolution { width = sizes[i, 0], height = sizes[i, 1] };
				return result;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			width = 1024;
			height = 768;
			showCursor = true;
			fullScreen = false;
		}
	}
}
