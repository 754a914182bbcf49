// Stand-in for the Unity engine (UnityEngine): logging to standard output. Rendering and sound are not rebuilt.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Debug panels and cheats show in debug builds; the host sets it (--debug).</summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.Out.WriteLine(message ?? "Null"); }
	}
}
