// Stand-in for the Futile 2D scene graph: a sprite shown as a pie slice of a fraction. Rendering and sound are not
// rebuilt.
using UnityEngine;

public class FRadialWipeSprite : FSprite
{
	private float mPercentage;

	/// <summary>Direction and start angle only shape the drawing, so they are not kept.</summary>
	public FRadialWipeSprite(string elementName, bool isClockwise, float baseAngle, float percentage) : base(elementName)
	{
		this.percentage = percentage;
	}

	/// <summary>The shown fraction, clamped to 0..1.</summary>
	public float percentage
	{
		get { return mPercentage; }
		set { mPercentage = Mathf.Clamp01(value); }
	}
}
