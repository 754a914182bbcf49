// Stand-in for the Futile 2D scene graph: marks a touch target that can capture a touch. Rendering and sound are not
// rebuilt.
public interface FCapturedTouchableInterface
{
}
