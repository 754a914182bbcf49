// Stand-in for the Futile 2D scene graph: a button, a sprite that signals when a touch pressed on it ends on it.
// Rendering and sound are not rebuilt.
using System;

public class FButton : FContainer, FSingleTouchableInterface
{
	public event Action<FButton> SignalRelease;

	private FSprite mSprite;
	private bool mIsTouchDown;

	public FButton(string upElementName)
	{
		mSprite = new FSprite(upElementName);
		AddChild(mSprite);
		Futile.touchManager.AddSingleTouchTarget(this);
	}

	/// <summary>At scale 0 nothing is inside, so a hidden button takes no touch.</summary>
	private bool Contains(FTouch touch)
	{
		return mSprite.localRect.Contains(mSprite.GlobalToLocal(touch.position));
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		mIsTouchDown = Contains(touch);
		return mIsTouchDown;
	}

	public void HandleSingleTouchMoved(FTouch touch)
	{
	}

	public void HandleSingleTouchEnded(FTouch touch)
	{
		bool fire = mIsTouchDown && Contains(touch);
		mIsTouchDown = false;
		if (fire && SignalRelease != null)
			SignalRelease(this);
	}

	public void HandleSingleTouchCanceled(FTouch touch)
	{
		mIsTouchDown = false;
	}
}
