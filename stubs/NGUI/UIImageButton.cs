// Stand-in for the NGUI UI toolkit (2.x): a button that switches its sprite with its state (normal, pressed,
// disabled). Nothing is drawn; the sprite names are kept.
using UnityEngine;

/// <summary>
/// Switches the target sprite on press. The button is enabled while its collider is. The host delivers no hover.
/// </summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	/// <summary>The collider enabled. Setting it changes the collider, and redraws, only on a real change.</summary>
	public bool isEnabled
	{
		get { return collider.enabled; }
		set
		{
			if (collider.enabled == value)
				return;
			collider.enabled = value;
			UpdateImage();
		}
	}

	void OnEnable()
	{
		UpdateImage();
	}

	void UpdateImage()
	{
		if (target == null)
			return;
		target.spriteName = isEnabled ? normalSprite : disabledSprite;
		target.MakePixelPerfect();
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();
		}
		else
			UpdateImage();
	}
}
