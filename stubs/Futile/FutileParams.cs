// Stand-in for the Futile 2D scene graph: the settings Futile.Init takes. Rendering and sound are not rebuilt.
using UnityEngine;

public class FutileParams
{
	/// <summary>Where global (0,0) sits, as fractions of the screen.</summary>
	public Vector2 origin = new Vector2(0.5f, 0.5f);

	internal float mMaxLength;
	internal float mDisplayScale;

	/// <summary>The orientation flags are not read: the screen keeps the size the host set.</summary>
	public FutileParams(bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown)
	{
	}

	/// <summary>The game adds one level, the one used. Resource scale and suffix are not read: no art ships.</summary>
	public void AddResolutionLevel(float maxLength, float displayScale, float resourceScale, string resourceSuffix)
	{
		mMaxLength = maxLength;
		mDisplayScale = displayScale;
	}
}
