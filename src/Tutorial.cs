using UnityEngine;

/// <summary>
/// Hints for the first level of the first city ("urban-1-1"), shown in the game screen's tutorial text panel: the
/// first wish, loading at the depot and the first delivery. Made by Town.InitTutorial after every level load; in
/// any other level it only hides the panel.
/// </summary>
public class Tutorial : FNode
{
	private enum Step
	{
		FirstWish,
		Loading,
		Delivery,
		Done
	}

	private const float LAST_HINT_TIME = 6.0f;

	private Town mTown;
	private GameInterfaceController mGameIC;
	private Step mStep = Step.FirstWish;
	private float mDoneTimer;

	public Tutorial(Town town)
	{
		mTown = town;
		mGameIC = town.world.main.gameIC;
		mGameIC.tutorialTextParent.SetActive(false);

		if (World.levelShorthand != "urban-1-1")
		{
			return;
		}

		// The town raises no event for loading or delivering, so those steps are read from the trucks and the
		// delivered count each frame.
		town.wishSpawned += WishSpawned;
		town.switchToCollect += Hide;
		ListenForUpdate(Update);
		town.AddChild(this);
	}

	private void WishSpawned(Wish wish)
	{
		if (mStep == Step.FirstWish)
		{
			mGameIC.tutorialTextIceSprite.spriteName = "ice_head_" + wish.iceType.colorString();
			Show("A house wants [cf2760]ice cream[ffffff]!\n\nDrag a [cf2760]route[ffffff] from your truck to the [cf2760]depot[ffffff] to load up.", true, false);
			mStep = Step.Loading;
		}
	}

	private void Update()
	{
		if (mStep == Step.Loading && IsATruckLoaded())
		{
			Show("Loaded! Now drag a [cf2760]route[ffffff] to the house that wants this [cf2760]colour[ffffff].\n\nTap the depot to switch colours.", true, false);
			mStep = Step.Delivery;
		}
		else if (mStep == Step.Delivery && mTown.iceDelivered > 0)
		{
			Show("Yummy! [cf2760]Tap[ffffff] the coin to collect it.\n\nKeep delivering before the [cf2760]melt meter[ffffff] runs out.", false, true);
			mStep = Step.Done;
		}
		else if (mStep == Step.Done && mGameIC.tutorialTextParent.activeSelf)
		{
			mDoneTimer += Time.deltaTime;
			if (mDoneTimer > LAST_HINT_TIME)
			{
				Hide();
			}
		}
	}

	private bool IsATruckLoaded()
	{
		Truck[] trucks = mTown.spawn.trucks;
		for (int i = 0; i < trucks.Length; i++)
		{
			if (trucks[i] != null && trucks[i].GetIceAmount() > 0)
			{
				return true;
			}
		}
		return false;
	}

	private void Show(string text, bool showIce, bool showMeltMeter)
	{
		mGameIC.tutorialTextLabel.text = text;
		mGameIC.tutorialTextIceSprite.enabled = showIce;
		mGameIC.tutorialMeltMeterPanel.SetActive(showMeltMeter);
		mGameIC.tutorialTextParent.SetActive(true);

		// The panel pops in and its background fades in with each new hint.
		Transform panel = mGameIC.tutorialTextPanelParent.transform;
		panel.localScale = Vector3.one * 0.3f;
		Go.to(panel, 0.5f, new TweenConfig().scale(1f).setEaseType(EaseType.ElasticOut));
		mGameIC.tutorialTextPanel.alpha = 0f;
		Go.to(mGameIC.tutorialTextPanel, 0.3f, new TweenConfig().floatProp("alpha", 1f));
	}

	private void Hide()
	{
		mStep = Step.Done;
		mGameIC.tutorialTextParent.SetActive(false);
	}
}
