// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI, only so the scripts compile (nothing calls it at
// run time). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool enabled { get; set; }
		public static Matrix4x4 matrix { get; set; }

		public static bool Button(Rect position, string text) { return false; }
	}
}
