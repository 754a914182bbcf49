// Stand-in for the Futile 2D scene graph: the debug frame-rate graph, an empty node since nothing is drawn. Rendering
// and sound are not rebuilt.
public class FDebugFrameRateGraph : FNode
{
}
