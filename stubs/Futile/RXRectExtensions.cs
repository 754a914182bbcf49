// Stand-in for the Futile 2D scene graph: its Rect helpers. Rendering and sound are not rebuilt.
using UnityEngine;

public static class RXRectExtensions
{
	/// <summary>The rect grown by the amount on every side.</summary>
	public static Rect CloneWithExpansion(this Rect rect, float expansionAmount)
	{
		return new Rect(rect.x - expansionAmount, rect.y - expansionAmount, rect.width + expansionAmount * 2f, rect.height + expansionAmount * 2f);
	}
}
