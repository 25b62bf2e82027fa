// Stand-in for the Unity engine: Input, fed by the start and the tests instead of a device.
using System.Collections.Generic;

namespace UnityEngine
{
	// Presses, releases, typed text and axis values take effect at the next BeginFrame. A key is
	// "down" (or "up") only in that frame and held until released. The mouse axes ("Mouse X",
	// "Mouse Y", "Mouse ScrollWheel") are deltas: a value set holds for that one frame and reads 0
	// afterwards; any other axis holds until set again. The mouse position changes at once.
	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, float> pendingAxes = new Dictionary<string, float>();
		static string typed = "";

		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; } = "";
		public static bool anyKeyDown { get { return down.Count > 0; } }

		public static void BeginFrame()
		{
			down = pendingDown;
			up = pendingUp;
			pendingDown = new HashSet<KeyCode>();
			pendingUp = new HashSet<KeyCode>();
			held = new HashSet<KeyCode>(pressed);
			held.UnionWith(down);
			axes.Remove("Mouse X");
			axes.Remove("Mouse Y");
			axes.Remove("Mouse ScrollWheel");
			foreach (KeyValuePair<string, float> axis in pendingAxes)
				axes[axis.Key] = axis.Value;
			pendingAxes.Clear();
			inputString = typed;
			typed = "";
		}

		public static void Reset()
		{
			pressed.Clear();
			pendingDown.Clear();
			pendingUp.Clear();
			held.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
			pendingAxes.Clear();
			typed = "";
			inputString = "";
			mousePosition = Vector3.zero;
		}

		public static void PressKey(KeyCode key)
		{
			if (pressed.Add(key))
				pendingDown.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			if (pressed.Remove(key))
				pendingUp.Add(key);
		}

		public static void PressMouse(int button) { PressKey(KeyCode.Mouse0 + button); }
		public static void ReleaseMouse(int button) { ReleaseKey(KeyCode.Mouse0 + button); }
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetAxis(string axisName, float value) { pendingAxes[axisName] = value; }

		// Goes to inputString as given: "\b" for backspace, "\n" for Enter, as Unity reports them.
		public static void TypeText(string text) { typed += text; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		// The game names only the number keys above the letters, "0" to "9".
		static KeyCode KeyFromName(string name)
		{
			if (name.Length != 1 || name[0] < '0' || name[0] > '9')
				throw new System.ArgumentException("No key is called \"" + name + "\" here; only \"0\" to \"9\" are");
			return KeyCode.Alpha0 + (name[0] - '0');
		}
	}
}
