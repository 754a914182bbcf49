using UnityEngine;

/// <summary>
/// Notice for a bought coin pack. StoreGUI.IapBought fills it in through Init and slides its anchor
/// in; its button sends Close.
/// </summary>
public class IAPNotice : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UISprite sprite;

	private Menu mMenu;

	public void Init(Menu givenMenu, IAP givenIap)
	{
		mMenu = givenMenu;
		nameLabel.text = givenIap.name;
		descriptionLabel.text = givenIap.description;
		sprite.spriteName = givenIap.texture;
		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Slides the notice back up and clears the overlay IapBought turned on.
	/// </summary>
	public void Close()
	{
		mMenu.ToggleOverlayGame(false);
		Go.to(GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0, 1), false).setEaseType(EaseType.CircOut));
	}
}
