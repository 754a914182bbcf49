// Stand-in for the Unity engine (UnityEngine): random numbers. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public static class Random
	{
		internal static System.Random sRandom = new System.Random();

		/// <summary>A float in [0, 1].</summary>
		public static float value { get { return (float)sRandom.NextDouble(); } }

		/// <summary>A float between min and max (inclusive).</summary>
		public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }

		/// <summary>An int from min up to but excluding max (min when they are equal).</summary>
		public static int Range(int min, int max) { return sRandom.Next(min, max); }
	}
}
