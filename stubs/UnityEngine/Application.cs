// Stand-in for the Unity engine (UnityEngine): the player (a desktop player), level loading and quitting. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>Loads the scene at the end of the current frame (see Engine.LoadScene).</summary>
		public static void LoadLevel(string name) { Engine.sPendingLevel = name; }

		/// <summary>Ends the host's loop (Engine.quit).</summary>
		public static void Quit() { Engine.quit = true; }
	}

	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}
}
