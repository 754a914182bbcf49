using UnityEngine;

/// <summary>
/// Attaching this script to a collider will allow it to change the specified target sprite's look based on whether the
/// mouse is hovering over it, is pressed, or is disabled.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Image Button")]
public class UIImageButtonExt : MonoBehaviour
{
	/// <summary>
	/// UISprite target that will be updated.
	/// </summary>

	private UISprite target;
	private UISprite child;

	/// <summary>
	/// Sprite name to use as the normal state.
	/// </summary>

	public string normalSprite;

	/// <summary>
	/// Sprite name to use as the hover (mouse is hovering) state. Leave as an empty string if you don't want such behaviour.
	/// </summary>

	public string hoverSprite;

	/// <summary>
	/// Sprite name to use as the pressed (being clicked) state. Leave as an empty string if you don't want such behaviour.
	/// </summary>

	public string pressedSprite;

	/// <summary>
	/// Sprite name to use as the disabled state. Leave as an empty string if you don't want such behaviour.
	/// </summary>

	public string disabledSprite;

	/// <summary>
	/// Sprite name to use as the additional child state. Leave as an empty string if you don't want such behaviour.
	/// </summary>

	public string childSprite;

	/// <summary>
	/// Currently selected state.
	/// </summary>

	public bool selected = false;

	/// <summary>
	/// Whether the child state should be disabled when button is pressed
	/// </summary>
	public bool disableChildOnPress = false;

	/// <summary>
	/// How much the color should be offset on hover (feels better than pure white).
	/// </summary>

	public float hoverAlpha = 1f;

	/// <summary>
	/// Is child state enabled
	/// </summary>
	public bool enableChild = true;

	/// <summary>
	/// Whether the button is currently active.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			// The button counts as enabled only while a collider exists and is enabled; with no
			// collider it always draws as disabled.
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (!col) return;

			// Redraws only on a real change, so repeated sets with the same value cost nothing.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateImage();
			}
		}
	}

	// Find the target on start
	void Awake()
	{
		if (target == null)
		{
			// Expects a child named "Background" with a UISprite; if it is missing, GetComponent
			// is called on null and Awake throws.
			target = transform.Find("Background").GetComponent<UISprite>();
		}

		// childSprite is used as the path of a child transform here, not as a sprite name.
		if (child == null && childSprite != null && childSprite != string.Empty)
		{
			child = transform.Find(childSprite).GetComponent<UISprite>();
		}

		UpdateImage();
	}

	// Refresh the sprite's look when the script is enabled
	void OnEnable()
	{
		UpdateImage();
	}

	// Update the sprite's look
	public void UpdateImage()
	{
		if (target != null)
		{
			if (isEnabled)
			{
				// Selected shows the pressed sprite even when no press is active, so this acts as
				// a toggle look.
				if (selected)
				{
					target.spriteName = pressedSprite;
				}
				else
				{
					// An empty hoverSprite is still assigned while highlighted; no fallback to
					// normalSprite is made.
					target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
				}
			}
			else
			{
				target.spriteName = disabledSprite;
			}

			target.MakePixelPerfect();
		}

		if (child != null)
		{
			child.enabled = enableChild;
		}
	}

	// Update the sprite image when the button is hovered
	void OnHover(bool isOver)
	{
		// Hovering never overrides the selected look or the disabled look.
		if (isEnabled && target != null && !selected)
		{
			target.spriteName = isOver ? hoverSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}

	// Update the sprite image when the button is pressed
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			// Unlike OnHover, this does not check isEnabled, selected or a null target.
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();

			if (disableChildOnPress)
			{
				// Each press flips the child's visibility, but the change only appears when
				// UpdateImage runs on release.
				enableChild = !enableChild;
			}
		}
		else
		{
			UpdateImage();
		}
	}

	// Update the sprite image when the button behaviour is changed
	public void SetLook(bool givenSelected)
	{
		selected = givenSelected;
		UpdateImage();
	}
}
