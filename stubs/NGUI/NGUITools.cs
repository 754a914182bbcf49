// Stand-in for the NGUI UI toolkit (2.x): the static helpers (sound volume, parent and camera look-ups).
// Sound is not rebuilt.
using UnityEngine;

/// <summary>
/// Helpers the scripts call.
/// </summary>
public static class NGUITools
{
	static float sSoundVolume = 1f;

	/// <summary>The volume of NGUI's own UI sounds (0..1).</summary>
	public static float soundVolume { get { return sSoundVolume; } set { sSoundVolume = value; } }

	/// <summary>The first T on go or one of its parents, or null.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}

	/// <summary>The first enabled camera whose culling mask draws the layer, or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & mask) != 0)
				return cam;
		return null;
	}
}
