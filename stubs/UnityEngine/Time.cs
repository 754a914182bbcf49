// Stand-in for the Unity engine (UnityEngine): simulated frame time, advanced by Engine.Frame. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds of the current frame, scaled by timeScale (the fixed step inside FixedUpdate).</summary>
		public static float deltaTime { get; internal set; }
		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get; internal set; }
		/// <summary>Unscaled simulated seconds since the start (not the wall clock).</summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
	}
}
