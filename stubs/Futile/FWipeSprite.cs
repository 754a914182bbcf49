// Stand-in for the Futile 2D scene graph: a sprite shown from the bottom up to a fraction. Rendering and sound are
// not rebuilt.
public class FWipeSprite : FSprite
{
	/// <summary>The shown fraction, from the bottom.</summary>
	public float wipeBottomAmount { get; set; } = 1f;

	public FWipeSprite(string elementName) : base(elementName)
	{
	}
}
