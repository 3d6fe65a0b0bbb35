// Stand-in for the Unity engine's input and screen (UnityEngine.Input, KeyCode, Screen): the host sets buttons, keys, axes and the mouse; no devices.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool showCursor { get; set; } = true;
	}

	public static class Input
	{
		/// Bottom-left origin, as Unity.
		public static Vector3 mousePosition { get { return new Vector3(Host.mouseX, Screen.height - Host.mouseY, 0); } }
		public static float GetAxis(string axisName) { return Host.axes.TryGetValue(axisName, out float v) ? v : 0; }
		public static bool GetButton(string buttonName) { return Host.Held(buttonName); }
		public static bool GetButtonDown(string buttonName) { return Host.downs.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return Host.downs.Contains("key " + key); }
		public static bool GetMouseButton(int button) { return Host.Held("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return Host.downs.Contains("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return Host.ups.Contains("mouse " + button); }
	}

	public static partial class Host
	{
		internal static float mouseX, mouseY;
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> downs = new HashSet<string>(), ups = new HashSet<string>();
		static readonly Dictionary<string, bool> held = new Dictionary<string, bool>();
		// Changes wait here for the next frame; a second change of the same input waits one frame more.
		static readonly List<(string key, bool down, bool click, float x, float y)> pendingInput = new List<(string, bool, bool, float, float)>();

		internal static bool Held(string key) { return held.TryGetValue(key, out bool d) && d; }

		public static void SetButton(string name, bool down) { pendingInput.Add((name, down, false, 0, 0)); }
		public static void SetKey(KeyCode key, bool down) { SetButton("key " + key, down); }
		public static void SetMouseButton(int button, bool down) { SetButton("mouse " + button, down); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// GUI coordinates: top-left origin, y down.
		public static void MouseMove(float x, float y) { mouseX = x; mouseY = y; }
		public static void TypeText(string text) { GUI.typed += text; }

		/// Presses mouse button 0 at (x, y) for the next frame, whose GUI pass takes the click; releases it the frame after.
		public static void Click(float x, float y)
		{
			MouseMove(x, y);
			pendingInput.Add(("mouse 0", true, true, x, y));
			pendingInput.Add(("mouse 0", false, false, 0, 0));
		}

		static partial void BeginInputFrame()
		{
			HashSet<string> changed = new HashSet<string>();
			int i = 0;
			for (; i < pendingInput.Count && changed.Add(pendingInput[i].key); i++)
			{
				(string key, bool down, bool click, float x, float y) = pendingInput[i];
				if (Held(key) != down) { held[key] = down; (down ? downs : ups).Add(key); }
				if (click) { GUI.clicking = true; GUI.clickX = x; GUI.clickY = y; }
			}
			pendingInput.RemoveRange(0, i);
		}

		static partial void EndInputFrame() { downs.Clear(); ups.Clear(); }
	}
}
