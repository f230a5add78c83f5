// Stands in for Unity's engine: UnityEngine.Input, fed one frame ahead by Host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal class State
		{
			public readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
			public readonly HashSet<string> buttons = new HashSet<string>();
			public readonly HashSet<int> mouse = new HashSet<int>();
			public readonly Dictionary<string, float> axes = new Dictionary<string, float>();
			public Vector2 scroll;
		}

		internal static State next = new State(), current = new State();
		internal static Vector3 mousePositionValue;

		internal static void NextFrame() { current = next; next = new State(); }

		internal static void Reset() { current = new State(); next = new State(); mousePositionValue = Vector3.zero; }

		public static bool GetKeyDown(KeyCode key) { return current.keys.Contains(key); }
		public static bool GetButtonDown(string buttonName) { return current.buttons.Contains(buttonName); }
		/// <summary>
		/// Reads the same set as GetButtonDown, so it is true only in frames that were fed that
		/// button, whereas Unity's GetButton stays true for as long as the button is held.
		/// </summary>
		public static bool GetButton(string buttonName) { return current.buttons.Contains(buttonName); }
		public static bool GetMouseButtonDown(int button) { return current.mouse.Contains(button); }
		public static float GetAxis(string axisName) { return current.axes.TryGetValue(axisName, out float v) ? v : 0; }
		/// <summary>
		/// Always 0 in this stub; Unity reports the number of current touches.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Vector3 mousePosition { get { return mousePositionValue; } }
		public static Vector2 mouseScrollDelta { get { return current.scroll; } }
		public static bool simulateMouseWithTouches { get; set; } = true;
	}
}
