// Stand-in for the Unity engine (UnityEngine): mouse and key input, set by the host through Engine.SetMouse and
// Engine.PressKey and read a frame at a time. Rendering and sound are not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static Vector3 sMouse;
		internal static bool sPressed;
		static bool sFramePressed;
		static bool sDown;
		static bool sUp;
		internal static readonly HashSet<KeyCode> sPending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sKeysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return sMouse; } }
		public static bool GetMouseButton(int button) { return sFramePressed; }
		public static bool GetMouseButtonDown(int button) { return sDown; }
		public static bool GetMouseButtonUp(int button) { return sUp; }
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sKeysUp.Contains(key); }

		/// <summary>Takes the host's input for a new frame.</summary>
		internal static void NextFrame()
		{
			sDown = sPressed && !sFramePressed;
			sUp = !sPressed && sFramePressed;
			sFramePressed = sPressed;
			sKeysUp.Clear();
			sKeysUp.UnionWith(sKeysDown);
			sKeysDown.Clear();
			sKeysDown.UnionWith(sPending);
			sPending.Clear();
		}

		internal static void Reset()
		{
			sMouse = Vector3.zero;
			sPressed = sFramePressed = sDown = sUp = false;
			sPending.Clear();
			sKeysDown.Clear();
			sKeysUp.Clear();
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		P = 112,
		S = 115
	}
}
