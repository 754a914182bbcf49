// Stand-in for the Futile 2D scene graph: a touch, the mouse in global coordinates. Rendering and sound are not
// rebuilt.
using UnityEngine;

public class FTouch
{
	public Vector2 position;
}
