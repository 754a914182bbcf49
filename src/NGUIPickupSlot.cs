/*
 * One UI slot. SetPickup shows a held pickup's icon and button, sliding them in from its map
 * position, and PickupClicked activates the pickup, hides the slot and frees its index in the
 * holder.
 */
using System.Xml.XPath;
using SimpleJSON;
using UnityEngine;

public class NGUIPickupSlot: MonoBehaviour
{
	public UISprite pickupSprite;
	public GameObject button;

	private HoldablePickup mPickup;

	private NGUIPickupHolder mHolder;
	private int mIndex;

	void Start ()
	{
		HidePickup();
	}

	private void PickupClicked()
	{
		// SetHolder must have run before this, since mHolder and mIndex are used below.
		mPickup.Activate();
		HidePickup();
		mHolder.RemovePickup(mIndex);
	}

	public void HidePickup()
	{
		pickupSprite.enabled = false;
		button.SetActive(false);
	}

	public void SetHolder(NGUIPickupHolder holder, int ourIndex)
	{
		mHolder = holder;
		mIndex = ourIndex;
	}

	public void SetPickup(HoldablePickup p, Vector3 worldPos)
	{
		this.mPickup = p;
		pickupSprite.spriteName = "pickup_" + mPickup.spriteName;
		pickupSprite.MakePixelPerfect();
		pickupSprite.enabled = true;

		Animate(pickupSprite.cachedTransform, worldPos);
		Animate(button.transform, worldPos);
		button.SetActive(true);
	}

	private Tween Animate(Transform trans, Vector3 worldPos)
	{
		// positionFrom tweens from worldPos to the transform's current place, using the same time
		// and easing as score popups.
		Tween tween = trans.positionFrom(ScorePopup.MOVE_TIME, worldPos);
		tween.easeType = ScorePopup.MOVE_EASE_TYPE;
		return tween;
	}
}
