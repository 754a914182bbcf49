using UnityEngine;

/// <summary>
/// A draggable panel whose bounds can be narrowed to one child, so the store measures only the grid
/// of the current tab.
/// </summary>
public class ExtendableDraggablePanel : UIDraggablePanel
{
	/// <summary>
	/// When set, bounds cover this child only instead of all the contents.
	/// </summary>
	public Transform boundsTarget;

	public override Bounds bounds
	{
		get { return boundsTarget != null ? NGUIMath.CalculateRelativeWidgetBounds(transform, boundsTarget) : base.bounds; }
	}

	/// <summary>
	/// How far the contents must move for bounds to sit within the clip area.
	/// </summary>
	public Vector3 GetBoundConstraintOffset()
	{
		Bounds b = bounds;
		return panel.CalculateConstrainOffset(b.min, b.max);
	}
}
