using UnityEngine;

/// <summary>
/// A UIAnchor GoKit can slide: tweenableRelativeOffset reads and writes relativeOffset. Every anchor
/// the scripts tween must be one.
/// </summary>
public class TweenableUIAnchor : UIAnchor
{
	public Vector2 tweenableRelativeOffset
	{
		get { return relativeOffset; }
		set { relativeOffset = value; }
	}
}
