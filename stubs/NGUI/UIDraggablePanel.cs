// Stand-in for the NGUI UI toolkit (2.x): a clipped panel whose contents scroll by moving the panel against its clip
// area.
using UnityEngine;

/// <summary>
/// Scrolls the UIPanel on its object: moving the panel's transform and shifting its clip area back by the same amount
/// keeps the visible area in place while the contents move. Drag input comes through Press from the contents.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>True while the contents are pressed.</summary>
	protected bool mPressed;

	/// <summary>The axes the contents scroll along (1 on, 0 off), as the scene sets it.</summary>
	public Vector3 scale = Vector3.one;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
				mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool pressed { get { return mPressed; } }

	/// <summary>The box around the panel's widgets, in the panel's space.</summary>
	public virtual Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	/// <summary>The contents were pressed (true) or released (false).</summary>
	public void Press(bool isPressed)
	{
		mPressed = isPressed;
	}

	/// <summary>Moves the contents by relative, keeping the visible area where it is.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
	}

	/// <summary>
	/// Scrolls back to the start: on each axis the contents scroll along, their left or top edge goes to the clip
	/// area's left or top edge.
	/// </summary>
	public void ResetPosition()
	{
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		Vector3 move = Vector3.zero;
		if (scale.x != 0f)
			move.x = cr.x - cr.z * 0.5f - b.min.x;
		if (scale.y != 0f)
			move.y = cr.y + cr.w * 0.5f - b.max.y;
		MoveRelative(move);
	}
}
