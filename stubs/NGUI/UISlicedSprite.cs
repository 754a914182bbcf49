// Stand-in for the NGUI UI toolkit (2.x): a nine-sliced sprite, stretched by its scale. Nothing is drawn.
using UnityEngine;

/// <summary>
/// A sprite whose size is set by its scale; MakePixelPerfect keeps it.
/// </summary>
public class UISlicedSprite : UISprite
{
	public override UISprite.Type type { get { return UISprite.Type.Sliced; } }
}
