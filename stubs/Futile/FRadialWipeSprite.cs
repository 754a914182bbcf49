// Stand-in for the Futile 2D scene graph: a sprite shown as a pie slice of a fraction. Rendering and sound are not
// rebuilt.
public class FRadialWipeSprite : FSprite
{
	/// <summary>Direction and start angle only shape the drawing, so they are not kept.</summary>
	public FRadialWipeSprite(string elementName, bool isClockwise, float baseAngle, float percentage) : base(elementName)
	{
		this.percentage = percentage;
	}

	/// <summary>The shown fraction.</summary>
	public float percentage { get; set; }
}
