// Stand-in for the Futile 2D scene graph: the screen's size in points and the global <-> screen pixel mapping.
// Rendering and sound are not rebuilt.
using UnityEngine;

public class FScreen
{
	public float width;
	public float height;
	public float halfWidth;
	public float halfHeight;

	/// <summary>Screen pixels per point.</summary>
	internal float mPixelsPerPoint;
	internal Vector2 mOrigin;

	internal FScreen(float pixelsPerPoint, Vector2 origin)
	{
		mPixelsPerPoint = pixelsPerPoint;
		mOrigin = origin;
		width = Screen.width / pixelsPerPoint;
		height = Screen.height / pixelsPerPoint;
		halfWidth = width / 2f;
		halfHeight = height / 2f;
	}

	internal Vector2 GlobalToScreen(Vector2 global)
	{
		return new Vector2((global.x + mOrigin.x * width) * mPixelsPerPoint, (global.y + mOrigin.y * height) * mPixelsPerPoint);
	}

	internal Vector2 ScreenToGlobal(Vector2 pixels)
	{
		return new Vector2(pixels.x / mPixelsPerPoint - mOrigin.x * width, pixels.y / mPixelsPerPoint - mOrigin.y * height);
	}
}
