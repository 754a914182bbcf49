// Stand-in for the Futile 2D scene graph: turns the mouse into the single touch and offers it to the targets on a
// stage, the one drawn on top first. Rendering and sound are not rebuilt.
using System.Collections.Generic;
using UnityEngine;

public class FTouchManager
{
	private List<FSingleTouchableInterface> mTargets = new List<FSingleTouchableInterface>();
	private FSingleTouchableInterface mCapturer;
	private Vector2 mLastPosition;

	public void AddSingleTouchTarget(FSingleTouchableInterface target)
	{
		mTargets.Add(target);
	}

	/// <summary>
	/// A began goes down the targets until one returns true and captures the touch; only the capturer gets moves
	/// (when the mouse moved) and the end.
	/// </summary>
	internal void Update()
	{
		Vector3 mouse = Input.mousePosition;
		FTouch touch = new FTouch();
		touch.position = Futile.screen.ScreenToGlobal(new Vector2(mouse.x, mouse.y));
		if (Input.GetMouseButtonDown(0))
		{
			mCapturer = null;
			foreach (FSingleTouchableInterface target in TargetsTopFirst())
			{
				if (target.HandleSingleTouchBegan(touch))
				{
					mCapturer = target;
					break;
				}
			}
		}
		else if (mCapturer != null && (touch.position.x != mLastPosition.x || touch.position.y != mLastPosition.y))
		{
			mCapturer.HandleSingleTouchMoved(touch);
		}
		mLastPosition = touch.position;
		if (Input.GetMouseButtonUp(0) && mCapturer != null)
		{
			mCapturer.HandleSingleTouchEnded(touch);
			mCapturer = null;
		}
	}

	private List<FSingleTouchableInterface> TargetsTopFirst()
	{
		Dictionary<FNode, int> depth = new Dictionary<FNode, int>();
		List<FNode> nodes = Futile.instance.Nodes(true);
		for (int i = 0; i < nodes.Count; i++)
			depth[nodes[i]] = i;
		List<FSingleTouchableInterface> targets = mTargets.FindAll(t => depth.ContainsKey((FNode)t));
		targets.Sort((a, b) => depth[(FNode)b].CompareTo(depth[(FNode)a]));
		return targets;
	}
}
