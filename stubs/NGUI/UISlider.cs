// Stand-in for the NGUI UI toolkit (2.x): a progress bar whose foreground is scaled by the value. Nothing is drawn.
using UnityEngine;

/// <summary>
/// A 0..1 value shown by scaling the foreground horizontally, from its full size (its scale when first set, unless
/// fullSize is given).
/// </summary>
public class UISlider : MonoBehaviour
{
	public Transform foreground;
	public Vector2 fullSize = Vector2.zero;

	float mValue = 1f;

	/// <summary>The value, clamped to 0..1; setting it resizes the foreground at once (GoKit tweens it by name).</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			Vector3 s = foreground.localScale;
			if (fullSize == Vector2.zero)
				fullSize = s;
			s.x = fullSize.x * mValue;
			foreground.localScale = s;
		}
	}
}
