// Stand-in for the Futile 2D scene graph: a loaded atlas or image, blank. Rendering and sound are not rebuilt.
public class FAtlas
{
	internal FAtlas()
	{
	}
}
