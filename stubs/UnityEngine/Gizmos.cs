// Stand-in for the Unity engine (UnityEngine): editor gizmos, only so the scripts compile (nothing calls them at run
// time). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
