// Stand-in for the NGUI UI toolkit (2.x): a sprite from an atlas. Atlases are not shipped, so every sprite is a blank
// of one fixed size that keeps its name. Nothing is drawn.
using UnityEngine;

/// <summary>
/// A sprite widget known by its sprite name.
/// </summary>
public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
	}

	/// <summary>The pixel size of every blank sprite.</summary>
	const float BlankSize = 64f;

	string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public virtual Type type { get { return Type.Simple; } }

	/// <summary>A simple sprite takes the sprite's pixel size; sliced and tiled sprites are stretched by their scale,
	/// which they keep.</summary>
	public override void MakePixelPerfect()
	{
		if (type != Type.Simple)
			return;
		cachedTransform.localScale = new Vector3(BlankSize, BlankSize, 1f);
	}
}
