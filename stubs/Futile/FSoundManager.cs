// Stand-in for the Futile 2D scene graph: the sound manager. Nothing is heard: playing a sound logs it. Rendering and
// sound are not rebuilt.
using System.Collections.Generic;
using UnityEngine;

public static class FSoundManager
{
	public static bool isMuted;

	private static HashSet<string> sPreloaded = new HashSet<string>();

	/// <summary>Only the name is kept.</summary>
	public static void PreloadSound(string resourceName)
	{
		sPreloaded.Add(resourceName);
	}

	/// <summary>Logs "Sound: name" unless muted or at volume 0.</summary>
	public static void PlaySound(string resourceName, float volume)
	{
		if (!isMuted && volume > 0f)
			Debug.Log("Sound: " + resourceName);
	}

	public static void UnloadAllSoundsAndMusic()
	{
		sPreloaded.Clear();
	}
}
