// Stand-in for the Futile 2D scene graph: its maths helpers. Rendering and sound are not rebuilt.
using System;
using UnityEngine;

public static class RXUtils
{
	/// <summary>The direction's angle in degrees, clockwise from +x, as Futile's rotation counts.</summary>
	public static float GetAngle(Vector2 vector)
	{
		return (float)(Math.Atan2(-vector.y, vector.x) * 180.0 / Math.PI);
	}
}
