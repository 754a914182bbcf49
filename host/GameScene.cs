/*
 * Builds the whole object tree of the Game scene in code and wires every reference the running
 * components need. Build makes the top-level objects, then the NGUI root, and passes the
 * GameInterfaceController (gic) and its GameObject to the helper methods, which create widgets and
 * store them in gic's fields. The class keeps no state of its own: everything it makes is reached
 * afterwards only through the fields filled on ICDMain, GameInterfaceController,
 * FacebookInterfaceGame and the smaller components. The order of the calls matters, because later
 * steps read fields that earlier steps set.
 */
using UnityEngine;
using static Scenes;

/// <summary>
/// The "Game" scene: Futile (which draws the town), ICDMain (which builds the World) and the NGUI game interface:
/// HUD, the start, pause and finish popups, the finish-screen offers, Facebook and the ad handlers. The popups start
/// inactive; GameInterfaceController shows them by state.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Objects are created in the order of the calls below. BuildFinished must run before
	/// BuildFacebook, because BuildFacebook reads gic.finishedAnchor, which only BuildFinished
	/// assigns.
	/// </summary>
	public static void Build()
	{
		// Futile has no parent and no reference is kept to it; it is created first, ahead of
		// ICDMain.
		Obj("Futile", null, typeof(Futile));
		// ICDMain must start before GameInterfaceController, which reads the World ICDMain makes.
		GameObject mainGO = Obj("ICDMain", null);
		// The component is added after Obj returns, not passed as a type the way Futile is, so
		// that the instance is at hand for the field assignments that follow.
		ICDMain main = mainGO.AddComponent<ICDMain>();
		// The particle object is a child of ICDMain's object, and the field keeps the GameObject
		// rather than the ParticleSystem component.
		main.partyParticleGO = Obj("partyParticleGO", mainGO, typeof(ParticleSystem));
		// Shader.Find gives null when no shader of that name is in the build, and main.shader is
		// then left null.
		main.shader = Shader.Find("Basic double");
		Obj("LevelLoader", null, typeof(LevelLoader));

		// LayerMask.NameToLayer gives -1 when the project defines no layer named NGUI, so the
		// root's layer depends on the project's layer settings.
		GameObject root = Root("UI Root", LayerMask.NameToLayer("NGUI"));
		GameObject gicGO = Obj("GameInterfaceController", root);
		GameInterfaceController gic = gicGO.AddComponent<GameInterfaceController>();
		// Only ICDMain gets a reference to the controller here; this builder gives the controller
		// no reference back to ICDMain.
		main.gameIC = gic;
		// The three ad handlers are children of the root, not of the controller's object, and each
		// one is stored on gic.
		gic.adColonyHandler = Add<AdColonyHandler>("AdColonyHandler", root);
		gic.vungleHandler = Add<VungleHandler>("VungleHandler", root);
		gic.chartBoostHandler = Add<ChartBoostHandler>("ChartBoostHandler", root);
		// The overlay sprite sits directly under the root, outside mainUI, and starts inactive;
		// gic.overlay keeps the GameObject that Off returns.
		gic.overlay = Off(Sprite("overlay", root).gameObject);

		// mainUI holds the HUD and the start, pause, finished and debug anchors; the HUD holds
		// what is shown during play.
		GameObject mainUI = Obj("mainUI", root);
		GameObject hud = Obj("HUD", mainUI);
		gic.HUD = hud;
		BuildMeltIndicator(hud, gic);
		// The UILabel is created with the object and ScoreLabel is added afterwards, so the next
		// line can point ScoreLabel.label at the label on the same object.
		gic.scoreLabel = Obj("scoreLabel", hud, typeof(UILabel)).AddComponent<ScoreLabel>();
		gic.scoreLabel.label = gic.scoreLabel.GetComponent<UILabel>();
		gic.wishTimerLabel = Label("wishTimerLabel", hud);
		// Only the UILabel component is disabled, so its GameObject stays active while the label
		// is not drawn; the longest-wait label below is handled the same way.
		gic.wishTimerLabel.enabled = false;
		gic.longestWaitLabel = Label("longestWaitLabel", hud);
		gic.longestWaitLabel.enabled = false;

		gic.pickupHolder = Add<NGUIPickupHolder>("pickupHolder", hud);
		// The size of this array fixes the number of slots. The loop names the objects pickupSlot1
		// to pickupSlot3, so slots[0] is pickupSlot1.
		gic.pickupHolder.slots = new NGUIPickupSlot[3];
		for (int i = 0; i < gic.pickupHolder.slots.Length; i++)
		{
			NGUIPickupSlot slot = Add<NGUIPickupSlot>("pickupSlot" + (i + 1), gic.pickupHolder.gameObject);
			slot.pickupSprite = Sprite("pickupSprite", slot.gameObject);
			// Each button sends PickupClicked to its own slot's GameObject on click, so the slot
			// that handles the click is the one that was tapped and no index has to be passed.
			slot.button = Btn("PickupClicked" + (i + 1), slot.gameObject, slot.gameObject, "PickupClicked", UIButtonMessage.Trigger.OnClick);
			gic.pickupHolder.slots[i] = slot;
		}

		// The screen effect gets its own UIPanel, created with the object before NGUIScreenEffect
		// is added.
		gic.partyScreenEffect = Obj("partyScreenEffect", hud, typeof(UIPanel)).AddComponent<NGUIScreenEffect>();
		gic.scorePopups = Add<ScorePopups>("scorePopups", hud);
		gic.scorePopups.gameIC = gic;
		// The popup template is built once under the root, outside the HUD, and then handed to
		// Prefab; ScorePopups keeps what Prefab returns, and its gameIC was set on the line
		// before.
		GameObject popup = Obj("scorePopupPF", root);
		ScorePopup scorePopup = popup.AddComponent<ScorePopup>();
		// The label hangs under its own labelParent transform, while the money sprite sits
		// directly on the popup.
		scorePopup.labelParent = Obj("labelParent", popup).transform;
		scorePopup.label = Label("label", scorePopup.labelParent.gameObject);
		scorePopup.money = Sprite("money", popup);
		gic.scorePopups.prefab = Prefab(popup);
		gic.waveHolder = Add<WaveEffectHolder>("waveHolder", hud);
		// The ice sprite is a child of effect, which is a child of the wave holder, so it moves
		// and hides with effect.
		gic.waveHolder.effect = Obj("effect", gic.waveHolder.gameObject);
		gic.waveHolder.iceSprite = Sprite("iceSprite", gic.waveHolder.effect);

		gic.tutorialTextParent = Obj("tutorialTextParent", hud);
		// The panel, the label, the ice sprite and the melt-meter panel are siblings under
		// tutorialTextPanelParent, which in turn sits under tutorialTextParent on the HUD.
		gic.tutorialTextPanelParent = Obj("tutorialTextPanelParent", gic.tutorialTextParent);
		gic.tutorialTextPanel = Sprite("tutorialTextPanel", gic.tutorialTextPanelParent);
		gic.tutorialTextLabel = Label("tutorialTextLabel", gic.tutorialTextPanelParent);
		gic.tutorialTextIceSprite = Sprite("tutorialTextIceSprite", gic.tutorialTextPanelParent);
		gic.tutorialMeltMeterPanel = Obj("tutorialMeltMeterPanel", gic.tutorialTextPanelParent);

		GameObject start = Off(Obj("startAnchor", mainUI));
		gic.startAnchor = start.AddComponent<UIAnchor>();
		gic.startPanelBackground = Sprite("startPanelBackground", start);
		gic.startStartButton = Signal("startStartButton", start, "Start");

		// Unlike the start and pause anchors, the game anchor is a child of the HUD rather than of
		// mainUI, so turning the HUD off also hides the pause button and the time-is-up graphic.
		GameObject game = Off(Obj("gameAnchor", hud));
		gic.gameAnchor = game.AddComponent<UIAnchor>();
		gic.gamePauseButton = Signal("gamePauseButton", game);
		// The time-is-up graphic is given an explicit size of 400 by 200.
		gic.gameTimeIsUpGraphic = Sprite("gameTimeIsUpGraphic", game, 400f, 200f);

		GameObject pause = Off(Obj("pauseAnchor", mainUI));
		gic.pauseAnchor = pause.AddComponent<UIAnchor>();
		gic.pauseResumeButton = Signal("pauseResumeButton", pause, "Resume");
		gic.pauseExitButton = Signal("pauseExitButton", pause, "Exit");

		// gicGO is passed because the finish-screen offer and store buttons send their messages to
		// the controller's own object.
		BuildFinished(mainUI, gic, gicGO);

		// Both debug anchors start inactive; showDebugAnchor holds only the button that opens the
		// debug menu.
		GameObject showDebug = Off(Obj("showDebugAnchor", mainUI));
		gic.showDebugAnchor = showDebug.AddComponent<UIAnchor>();
		gic.showDebugMenu = Signal("showDebugMenu", showDebug, "Debug");
		GameObject debug = Off(Obj("debugAnchor", mainUI));
		gic.debugAnchor = debug.AddComponent<UIAnchor>();
		gic.speedCurrent = Label("speedCurrent", debug);
		gic.speedPlus = Signal("speedPlus", debug, "+");
		gic.speedMin = Signal("speedMin", debug, "-");
		gic.debugAlmostFinish = Signal("debugAlmostFinish", debug, "Almost finish");
		gic.debugFinish = Signal("debugFinish", debug, "Finish");
		gic.debugPickupToggle = Signal("debugPickupToggle", debug);
		gic.debugPickupFreeze = Signal("debugPickupFreeze", debug, "Freeze");
		gic.debugPickupTurbo = Signal("debugPickupTurbo", debug, "Turbo");
		gic.debugPickupFill = Signal("debugPickupFill", debug, "Fill");
		gic.debugPickupMoney = Signal("debugPickupMoney", debug, "Money");

		// The same FacebookInterfaceGame instance goes into both facebookInterface and facebookref
		// through the chained assignment. This call comes last because it needs
		// gic.finishedAnchor.
		gic.facebookInterface = gic.facebookref = BuildFacebook(root, mainUI, gic);
	}

	/// <summary>The melt meter: its bar, colour fill, temperature and the freeze graphics.</summary>
	static void BuildMeltIndicator(GameObject hud, GameInterfaceController gic)
	{
		// The melt indicator is a child of the HUD, and gic keeps it so the controller can reach
		// the meter.
		MeltIndicator melt = Add<MeltIndicator>("meltIndicator", hud);
		gic.meltIndicator = melt;
		melt.slider = Slider("slider", melt.gameObject);
		// fillSprite is the UISprite on the slider's own foreground, so tinting the fill colours
		// the slider's bar itself rather than a separate sprite.
		melt.fillSprite = melt.slider.foreground.GetComponent<UISprite>();
		melt.temperatureLabel = Label("temperatureLabel", melt.gameObject);
		// The parent starts inactive, so the three 60 by 60 freeze graphics under it stay hidden
		// until the parent is turned on.
		melt.freezeGraphicParent = Off(Obj("freezeGraphicParent", melt.gameObject));
		melt.freezeGraphics = new GameObject[3];
		for (int i = 0; i < melt.freezeGraphics.Length; i++)
			melt.freezeGraphics[i] = Sprite("freezeGraphic" + (i + 1), melt.freezeGraphicParent, 60f, 60f).gameObject;
		// The full-screen freeze graphic is a child of the HUD, not of the melt indicator, has its
		// own UIPanel and starts inactive.
		melt.screenFreezeGraphic = Off(Obj("screenFreezeGraphic", hud, typeof(UIPanel)));
	}

	/// <summary>
	/// The finish screen: score, experience and their bonuses, the new city and upgrade notices, Continue and City, the
	/// coin offers (each sending its Finished_* handler) and the store links, and the coins popup.
	/// </summary>
	static void BuildFinished(GameObject mainUI, GameInterfaceController gic, GameObject gicGO)
	{
		// The finish screen is a child of mainUI and starts inactive; gic turns it on at the end
		// of a round.
		GameObject finished = Off(Obj("finishedAnchor", mainUI));
		gic.finishedAnchor = finished.AddComponent<UIAnchor>();
		gic.finishedCityTitle = Label("finishedCityTitle", finished);
		// For the score and experience icons only the Transform is kept, and both are sized 80 by
		// 80.
		gic.finishedScoreIcon = Sprite("finishedScoreIcon", finished, 80f, 80f).transform;
		gic.finishedScoreLabel = Label("finishedScoreLabel", finished);
		gic.finishedScoreBonusLabel = Label("finishedScoreBonusLabel", finished);
		gic.finishedExperienceIcon = Sprite("finishedExperienceIcon", finished, 80f, 80f).transform;
		gic.finishedExperienceLabel = Label("finishedExperienceLabel", finished);
		gic.finishedExperienceBonusLabel = Label("finishedExperienceBonusLabel", finished);
		gic.finishedXPSlider = Slider("finishedXPSlider", finished);
		gic.finishedExperienceProgressCountLabel = Label("finishedExperienceProgressCountLabel", finished);
		gic.finishedExperienceProgressLabel = Label("finishedExperienceProgressLabel", finished);
		// The new-city notice has fixed text, and only its GameObject is kept, so it is shown or
		// hidden as a whole.
		gic.finishedNewCity = Label("finishedNewCity", finished, "New city available!").gameObject;
		// The upgrades notice is a container, and its label is created as a child of it.
		gic.finishedNewUpgrades = Obj("finishedNewUpgrades", finished);
		gic.finishedNewUpgradesLabel = Label("finishedNewUpgradesLabel", gic.finishedNewUpgrades);

		gic.finishedContinueButton = Signal("finishedContinueButton", finished, "Continue");
		// Continue sits at x = 150 and City at x = -150, both at y = -400, so the two buttons
		// mirror each other about the centre line.
		gic.finishedContinueButton.transform.localPosition = new Vector3(150f, -400f, 0f);
		gic.finishedCityButton = Signal("finishedCityButton", finished, "City");
		gic.finishedCityButton.transform.localPosition = new Vector3(-150f, -400f, 0f);
		gic.finishedPostFacebookButton = Signal("finishedPostFacebookButton", finished);
		gic.finishedWatchVideoButton = Signal("finishedWatchVideoButton", finished);
		// Never connected (the coin offers below took their place), so they stay hidden.
		Off(gic.finishedPostFacebookButton.gameObject);
		Off(gic.finishedWatchVideoButton.gameObject);

		// Offer writes into the four definition objects immediately after AddComponent, so the
		// controller must already hold them at that point.
		GameEndSlotsController slots = Add<GameEndSlotsController>("finishedGameEndSlotsController", finished);
		gic.finishedGameEndSlotsController = slots;
		// The offer buttons are children of the slots object but send their messages to gicGO.
		// Each button's name is also the name of the method it sends.
		Offer(slots.freeMoneyDefinition, "Finished_FreeMoneyClicked", slots.gameObject, gicGO);
		Offer(slots.videoDefinition, "Finished_WatchVideoButtonClicked", slots.gameObject, gicGO);
		Offer(slots.facebookShareDefinition, "Finished_PostToFacebookClicked", slots.gameObject, gicGO);
		Offer(slots.facebookInviteDefinition, "Finished_FacebookInviteClicked", slots.gameObject, gicGO);
		// No references are kept to these three store buttons; they sit on the finish anchor and
		// send to the controller's object.
		Btn("Finished_GetCoinIAPClicked", finished, gicGO);
		Btn("Finished_GetSkinsClicked", finished, gicGO);
		Btn("Finished_GetCoinBoostClicked", finished, gicGO);

		// The coins popup is a child of mainUI, a sibling of the finish anchor rather than inside
		// it, and it starts inactive on its own.
		gic.finishedMoneyPopup = Off(Obj("finishedMoneyPopup", mainUI));
		gic.finishedMoneyTextLabel = Label("finishedMoneyTextLabel", gic.finishedMoneyPopup);
		gic.finishedMoneyOkayButton = Signal("finishedMoneyOkayButton", gic.finishedMoneyPopup, "Okay");
	}

	/// <summary>
	/// Creates a button named after the method, places it under parent and aims it at target. The
	/// amount label is made a child of that button.
	/// </summary>
	static void Offer(GameEndSlotsController.SlotDefinition offer, string method, GameObject parent, GameObject target)
	{
		offer.button = Btn(method, parent, target);
		offer.amountLabel = Label("amountLabel", offer.button);
	}

	/// <summary>Facebook in the game: popups, the loading loop, the screenshot layout and the invite reward.</summary>
	static FacebookInterfaceGame BuildFacebook(GameObject root, GameObject mainUI, GameInterfaceController gic)
	{
		// The Facebook object sits under the root, outside mainUI, and all of its popup buttons
		// send their messages to it.
		GameObject fbGO = Obj("FacebookInterfaceGame", root);
		FacebookInterfaceGame fb = fbGO.AddComponent<FacebookInterfaceGame>();
		fb.mainUI = mainUI;
		// This line reads gic.finishedAnchor, so BuildFinished must have run before this method is
		// called.
		fb.finalScreenGO = gic.finishedAnchor.gameObject;
		// The overlay is anchored at (0, 1.5), while the popups below are anchored at (0, 1). Its
		// tiled sprite starts with alpha 0, so it is invisible until faded in.
		fb.overlayGO = Anchor("overlayGO", root, 0f, 1.5f);
		fb.overlayGO.AddComponent<UITiledSprite>().alpha = 0f;

		GameObject loading = Anchor("loadingBars", root, 0f, 1f);
		fb.loadingBars = loading.AddComponent<LoadingLoop>();
		// The spinner sprite is a child of the loading anchor, and LoadingLoop keeps its
		// GameObject.
		fb.loadingBars.spriteGO = Sprite("Spinner", loading).gameObject;

		fb.popupGO = Anchor("popupGO", root, 0f, 1f);
		Label("Label", fb.popupGO);
		Btn("ConfirmPopup", fb.popupGO, fbGO);

		GameObject screenshotPopup = Anchor("screenshotPopupGO", root, 0f, 1f);
		fb.screenshotPopupGO = screenshotPopup;
		// The screenshot popup's background is 650 by 1000; the Screen texture and the two buttons
		// carry no stored reference.
		Sprite("Background", screenshotPopup, 650f, 1000f);
		Add<UITexture>("Screen", screenshotPopup);
		Btn("ConfirmScreenshot", screenshotPopup, fbGO);
		Btn("CancelScreenshot", screenshotPopup, fbGO);

		// The screenshot layout starts inactive and holds the city title, the score and ice labels
		// and the truck sprite.
		fb.screenshotUI = Off(Obj("screenshotUI", root));
		fb.cityTitle = Label("cityTitle", fb.screenshotUI);
		fb.scoreLabel = Label("scoreLabel", fb.screenshotUI);
		fb.iceLabel = Label("iceLabel", fb.screenshotUI);
		fb.screenshotTruck = Sprite("screenshotTruck", fb.screenshotUI);

		fb.invitePopupGO = Anchor("invitePopupGO", root, 0f, 1f);
		Label("Label", fb.invitePopupGO);
		Label("Label2", fb.invitePopupGO);
		// Unlike ConfirmPopup, the invite confirmation is sent with an integer argument, here 0.
		ButtonArg("ConfirmInvitePopup", fb.invitePopupGO, fbGO, "ConfirmInvitePopup", 0);
		return fb;
	}
}
