// Stand-in for the NGUI UI toolkit (2.x): a button that switches its sprite with its state (normal, hover, pressed,
// disabled). Nothing is drawn; the sprite names are kept.
using UnityEngine;

/// <summary>
/// Switches the target sprite (by default the first UISprite in its children) on hover and press. The button is
/// enabled while its collider is.
/// </summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	/// <summary>A collider present and enabled. Setting it changes the collider, and redraws, only on a real
	/// change.</summary>
	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col == null || col.enabled == value)
				return;
			col.enabled = value;
			UpdateImage();
		}
	}

	void Awake()
	{
		if (target == null)
			target = GetComponentInChildren<UISprite>();
	}

	void OnEnable()
	{
		UpdateImage();
	}

	void UpdateImage()
	{
		if (target == null)
			return;
		if (isEnabled)
			target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
		else
			target.spriteName = disabledSprite;
		target.MakePixelPerfect();
	}

	void OnHover(bool isOver)
	{
		if (isEnabled && target != null)
		{
			target.spriteName = isOver ? hoverSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (target == null)
				return;
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();
		}
		else
			UpdateImage();
	}
}
