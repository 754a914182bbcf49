// Stand-in for the NGUI UI toolkit (2.x): the maths helper that measures widgets.
using UnityEngine;

/// <summary>
/// Widget measuring.
/// </summary>
public static class NGUIMath
{
	/// <summary>
	/// The box around the rectangles of every active widget in content (itself included), in relativeTo's space.
	/// An empty box at the origin when there are none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
			return new Bounds(Vector3.zero, Vector3.zero);

		bool first = true;
		Bounds b = new Bounds();
		foreach (UIWidget w in widgets)
		{
			Vector2 max = w.relativeSize * 0.5f;
			Vector2 min = -max;
			Transform t = w.cachedTransform;
			foreach (Vector3 corner in new Vector3[] { new Vector3(min.x, min.y, 0f), new Vector3(max.x, max.y, 0f) })
			{
				Vector3 p = relativeTo.InverseTransformPoint(t.TransformPoint(corner));
				if (first)
					b = new Bounds(p, Vector3.zero);
				else
					b.Encapsulate(p);
				first = false;
			}
		}
		return b;
	}
}
