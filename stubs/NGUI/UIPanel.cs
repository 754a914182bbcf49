// Stand-in for the NGUI UI toolkit (2.x): the panel that draws the widgets below it, with its clip area and alpha.
// Nothing is drawn.
using UnityEngine;

/// <summary>
/// Groups the widgets below it. clipRange is the visible area in the panel's own space:
/// (centre x, centre y, width, height); a zero width or height leaves that axis unclipped.
/// </summary>
public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	Vector4 mClipRange;

	/// <summary>Fades every widget of the panel (GoKit tweens it by name).</summary>
	public float alpha { get { return mAlpha; } set { mAlpha = value; } }

	/// <summary>(centre x, centre y, width, height) in the panel's space (GoKit tweens it by name).</summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>
	/// The move that brings a rectangle (min, max, in the panel's space) within the clip area: a rectangle smaller than
	/// the area must lie inside it, a larger one must cover it.
	/// </summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = mClipRange;
		float x = cr.z > 0f ? Constrain(min.x, max.x, cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f) : 0f;
		float y = cr.w > 0f ? Constrain(min.y, max.y, cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f) : 0f;
		return new Vector3(x, y, 0f);
	}

	static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		if (max - min > areaMax - areaMin)
		{
			if (min > areaMin) return areaMin - min;
			if (max < areaMax) return areaMax - max;
		}
		else
		{
			if (min < areaMin) return areaMin - min;
			if (max > areaMax) return areaMax - max;
		}
		return 0f;
	}

	/// <summary>
	/// Moves target (a widget holder below the panel) so its widgets lie within the clip area. The move is always
	/// immediate. True when it moved.
	/// </summary>
	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, target);
		Vector3 offset = CalculateConstrainOffset(b.min, b.max);
		if (offset.magnitude <= 0f)
			return false;
		target.localPosition += offset;
		return true;
	}
}
