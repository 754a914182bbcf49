// Stand-in for the Futile 2D scene graph: a sprite showing one atlas element (blank, tile-sized). Rendering and
// sound are not rebuilt.
using UnityEngine;

public class FSprite : FNode
{
	public FAtlasElement element { get; set; }
	public Color color { get; set; } = Futile.white;
	/// <summary>The point of the element at the sprite's position, as fractions of its size.</summary>
	public float anchorX { get; set; } = 0.5f;
	public float anchorY { get; set; } = 0.5f;

	public FSprite(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName))
	{
	}

	public FSprite(FAtlasElement element)
	{
		this.element = element;
	}

	/// <summary>Swaps the element; the transform stays.</summary>
	public void SetElementByName(string elementName)
	{
		element = Futile.atlasManager.GetElementWithName(elementName);
	}

	/// <summary>The element's area in the sprite's own space.</summary>
	public Rect localRect
	{
		get { return new Rect(-anchorX * FAtlasElement.SIZE, -anchorY * FAtlasElement.SIZE, FAtlasElement.SIZE, FAtlasElement.SIZE); }
	}
}
