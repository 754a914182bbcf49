// Stand-in for the Futile 2D scene graph: a named image in an atlas; no art ships, so every element is a blank
// tile-sized square. Rendering and sound are not rebuilt.
public class FAtlasElement
{
	/// <summary>The side of every element, a tile.</summary>
	internal const float SIZE = 128f;

	public string name;

	internal FAtlasElement(string name)
	{
		this.name = name;
	}
}
