// Stand-in for UnityEngine.Input and Screen: values a host sets (EngineHost.SetMouse, PressKey, SetTouches; Screen.SetResolution).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool[] s_MouseButtons = new bool[3];
		internal static Touch[] s_Touches = new Touch[0];
		internal static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();		// down during the current frame
		internal static HashSet<KeyCode> s_KeysPending = new HashSet<KeyCode>();	// pressed by the host, down next frame

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetMouseButton(int button) { return button >= 0 && button < s_MouseButtons.Length && s_MouseButtons[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

		internal static void Reset()
		{
			s_MousePosition = Vector3.zero;
			s_MouseButtons = new bool[3];
			s_Touches = new Touch[0];
			s_KeysDown.Clear();
			s_KeysPending.Clear();
			multiTouchEnabled = false;
		}
	}

	public sealed class Screen
	{
		static int s_Width = 800;
		static int s_Height = 480;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		/// <summary>
		/// This takes effect at once and ignores fullscreen. Unity switches resolution only when
		/// the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; }
	}
}
