// Stand-in for the Futile 2D scene graph (its FDrawingSprite extension): a coloured quad of a drawing. Rendering and
// sound are not rebuilt.
using UnityEngine;

public class FDrawingQuad
{
	/// <summary>Nothing is drawn, so the colour is not kept.</summary>
	public void SetColor(Color color)
	{
	}
}
