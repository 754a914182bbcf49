// Stand-in for the Futile 2D scene graph: the settings Futile.Init takes. Rendering and sound are not rebuilt.
using System.Collections.Generic;
using UnityEngine;

public class FutileParams
{
	internal class ResolutionLevel
	{
		public float maxLength;
		public float displayScale;
	}

	/// <summary>Where global (0,0) sits, as fractions of the screen.</summary>
	public Vector2 origin = new Vector2(0.5f, 0.5f);

	internal List<ResolutionLevel> mLevels = new List<ResolutionLevel>();

	/// <summary>The orientation flags are not read: the screen keeps the size the host set.</summary>
	public FutileParams(bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown)
	{
	}

	/// <summary>Resource scale and suffix are not read: no art ships.</summary>
	public void AddResolutionLevel(float maxLength, float displayScale, float resourceScale, string resourceSuffix)
	{
		ResolutionLevel level = new ResolutionLevel();
		level.maxLength = maxLength;
		level.displayScale = displayScale;
		mLevels.Add(level);
	}
}
