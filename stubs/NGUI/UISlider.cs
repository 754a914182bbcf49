// Stand-in for the NGUI UI toolkit (2.x): a progress bar whose foreground is scaled by the value. Nothing is drawn.
using UnityEngine;

/// <summary>
/// A 0..1 value shown by scaling the foreground along the direction, from its full size (its scale when first set,
/// unless fullSize is given).
/// </summary>
public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public Transform foreground;
	public Direction direction = Direction.Horizontal;
	public Vector2 fullSize = Vector2.zero;

	float mValue = 1f;

	/// <summary>The value, clamped to 0..1; setting it resizes the foreground at once (GoKit tweens it by name).</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (foreground == null)
				return;
			Vector3 s = foreground.localScale;
			if (fullSize == Vector2.zero)
				fullSize = s;
			if (direction == Direction.Horizontal)
				s.x = fullSize.x * mValue;
			else
				s.y = fullSize.y * mValue;
			foreground.localScale = s;
		}
	}
}
