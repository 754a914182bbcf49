// Stand-in for the Futile 2D scene graph: a target of the single (first) touch. Rendering and sound are not rebuilt.
public interface FSingleTouchableInterface
{
	/// <summary>True captures the touch: then only this target gets its moves and end.</summary>
	bool HandleSingleTouchBegan(FTouch touch);
	void HandleSingleTouchMoved(FTouch touch);
	void HandleSingleTouchEnded(FTouch touch);
	void HandleSingleTouchCanceled(FTouch touch);
}
