// Stand-in for the Futile 2D scene graph: the sound manager. Nothing is heard: playing a sound logs it. Rendering and
// sound are not rebuilt.
using UnityEngine;

public static class FSoundManager
{
	public static bool isMuted;

	/// <summary>Nothing is heard, so nothing is loaded.</summary>
	public static void PreloadSound(string resourceName)
	{
	}

	/// <summary>Logs "Sound: name" unless muted.</summary>
	public static void PlaySound(string resourceName, float volume)
	{
		if (!isMuted)
			Debug.Log("Sound: " + resourceName);
	}

	public static void UnloadAllSoundsAndMusic()
	{
	}
}
