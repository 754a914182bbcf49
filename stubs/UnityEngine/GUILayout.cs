// Stand-in for the Unity engine (UnityEngine): automatic-layout GUI, only so the scripts compile (nothing calls it at
// run time). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static bool Button(string text) { return false; }
	}
}
