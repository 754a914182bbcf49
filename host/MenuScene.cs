/*
 * Builds the Menu scene's object tree in code and links its components to one another. Build makes
 * the NGUI root, then the Menu and DebugGUI pair on one object and the StoreGUI and IAPStore pair
 * on another, setting their references both ways. It then lays out the main screen, the city
 * screen and the popups. BuildStore, BuildDailyGift and BuildFacebook fill larger sub-trees, while
 * Card, Grid, Overlay and ToggleButton make shapes that repeat. Most buttons are named after the
 * method their click sends and are aimed at menuGO, the store or the Facebook object. Later steps
 * read fields set by earlier ones, so the order of calls in Build has to be kept.
 */
using UnityEngine;
using static Scenes;

/// <summary>
/// The "Menu" scene: the main screen with the city buttons, the city screen, the store, the popups and overlays, the
/// settings, credits, daily gift, Facebook and debug panels. Screens and popups are anchors parked off screen until
/// the menu slides them in.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// The order of the calls matters. BuildFacebook reads menu.mainMenuAnchorGO and
	/// menu.overlayGO, so it must run after both have been assigned.
	/// </summary>
	public static void Build()
	{
		GameObject root = Root("UI Root", LayerMask.NameToLayer("NGUI"));
		// This relies on a child named exactly Camera under the root. Transform.Find gives null
		// when there is no such child, and the GetComponent call would then throw. The camera is
		// later handed to the highscore viewport.
		Camera uiCamera = root.transform.Find("Camera").GetComponent<Camera>();
		// The environment background is a UITexture under the root, and Menu keeps its GameObject.
		UITexture background = Add<UITexture>("EnvironmentBackgroundGO", root);

		// MoneyDisplay must start before Menu, which writes the money in its Start.
		GameObject moneyLabelGO = Obj("moneyLabelGO", root, typeof(UILabel), typeof(MoneyDisplay));
		// Menu and DebugGUI share one object and are given references to each other.
		GameObject menuGO = Obj("Menu", root);
		Menu menu = menuGO.AddComponent<Menu>();
		DebugGUI debug = menuGO.AddComponent<DebugGUI>();
		menu.debugref = debug;
		debug.menuref = menu;
		menu.moneyLabelGO = moneyLabelGO;
		menu.EnvironmentBackgroundGO = background.gameObject;
		// Three blank 640 by 1136 textures are created here, one per environment; nothing is
		// loaded into them in this builder.
		menu.backgroundUrbanT = new Texture2D(640, 1136);
		menu.backgroundForestT = new Texture2D(640, 1136);
		menu.backgroundDesertT = new Texture2D(640, 1136);

		GameObject storeGO = Obj("StoreGUI", root);
		// StoreGUI and IAPStore share one object and point at each other. The store is also linked
		// with Menu both ways.
		StoreGUI store = storeGO.AddComponent<StoreGUI>();
		IAPStore iapStore = storeGO.AddComponent<IAPStore>();
		store.store = iapStore;
		iapStore.storeGUI = store;
		store.menuref = menu;
		menu.storeref = store;
		// The swipe controller sits under the root and is linked to both the store and the menu.
		SwipeController swipe = Add<SwipeController>("SwipeController", root);
		swipe.storeGUI = store;
		menu.swipeController = swipe;

		// Main screen: the nine cities with their price and coin-pack buttons, settings, the logo.
		GameObject main = Anchor("mainMenuAnchorGO", root, 0f, 0f);
		menu.mainMenuAnchorGO = debug.mainMenuAnchorGO = main;
		// Three environments with three cities each give nine sets of three buttons. The names are
		// environmentString() followed by the city number 1 to 3, with "Price" or "IAP" appended
		// for the second and third button.
		foreach (Environment.Type environment in new Environment.Type[] { Environment.Type.Urban, Environment.Type.Forest, Environment.Type.Desert })
		{
			for (int city = 1; city <= 3; city++)
			{
				string name = environment.environmentString() + city;
				Button cityButton = MenuButton(name, main, Menu.ButtonType.CityButton, menu, store);
				cityButton.environment = environment;
				cityButton.city = city;
				// The city button leads to the City screen. The price button gets no screen, and
				// the IAP button leads to the Store on its IAP slot.
				cityButton.screen = Menu.Screens.City;
				Label("Label", cityButton.gameObject);
				Slider("Slider", cityButton.gameObject);
				// Only the first urban city gets the glow sprite, and its CityGlow component is
				// pointed at that sprite.
				if (environment == Environment.Type.Urban && city == 1)
				{
					UISprite glow = Sprite("CityGlow", cityButton.gameObject);
					glow.gameObject.AddComponent<CityGlow>().glow = glow;
				}

				Button price = MenuButton(name + "Price", main, Menu.ButtonType.CityPrice, menu, store);
				price.environment = environment;
				price.city = city;
				// The price and IAP buttons each get their own UIPanel, which the city button does
				// not.
				price.gameObject.AddComponent<UIPanel>();
				Label("Label", price.gameObject);

				Button iap = MenuButton(name + "IAP", main, Menu.ButtonType.IAPCityButton, menu, store);
				iap.environment = environment;
				iap.city = city;
				iap.screen = Menu.Screens.Store;
				iap.slot = Purchases.SlotType.IAP;
				iap.gameObject.AddComponent<UIPanel>();
			}
		}

		GameObject settings = Obj("settingAnchorGO", main);
		// NGUI's clipRange is centre x, centre y, width and height, so (55, 55, 110, 110) clips to
		// the square from (0, 0) to (110, 110), the size of the settings background below.
		settings.AddComponent<UIPanel>().clipRange = new Vector4(55f, 55f, 110f, 110f);
		menu.settingAnchorGO = settings;
		Sprite("Settings_BG", settings, 110f, 110f).spriteName = "button";
		// One Settings button sends three messages to menuGO: ToggleSettings on click,
		// ToggleSettingsBGDark on press and ToggleSettingsBGLight on release.
		GameObject settingsButton = Btn("Settings", settings, menuGO, "ToggleSettings", UIButtonMessage.Trigger.OnClick);
		Message(settingsButton, menuGO, "ToggleSettingsBGDark", UIButtonMessage.Trigger.OnPress);
		Message(settingsButton, menuGO, "ToggleSettingsBGLight", UIButtonMessage.Trigger.OnRelease);
		menu.MusicButtonGO = ToggleButton("ToggleMusic", settings, menuGO);
		menu.SFXButtonGO = ToggleButton("ToggleSFX", settings, menuGO);
		Btn("ShowCredits", settings, menuGO);
		Btn("PerfResetConfirm", settings, menuGO);
		// The restore-purchases button is built by ImageButton, and only its GameObject is stored
		// on Menu.
		menu.restorePurchasesButtonGO = ImageButton("restorePurchasesButtonGO", settings);

		GameObject logo = Obj("Ralmerix", main);
		Ralmerix ralmerix = logo.AddComponent<Ralmerix>();
		// The logo's click area is a BoxCollider on the LogoClicked child, which carries the
		// UIButtonMessage that Ralmerix keeps.
		ralmerix.logoButton = Obj("LogoClicked", logo, typeof(BoxCollider)).AddComponent<UIButtonMessage>();
		// The logo's hidden panel starts inactive and holds the nine BuyMin buttons and
		// StartTutorial, all of which send to the logo object.
		ralmerix.ui = Off(Obj("ui", logo));
		ralmerix.buttons = new UIButtonMessageArg[9];
		for (int i = 0; i < ralmerix.buttons.Length; i++)
		{
			// Each button sends BuyMin with its 1-based position: BuyMin1 sends 1, and BuyMin9
			// sends 9.
			ralmerix.buttons[i] = ButtonArg("BuyMin" + (i + 1), ralmerix.ui, logo, "BuyMin", i + 1);
			Label("Label", ralmerix.buttons[i].gameObject);
		}
		Btn("StartTutorial", ralmerix.ui, logo);

		// City screen: name, stars per stat, the new-city badge, Play and the way to the store.
		GameObject cityScreen = Anchor("cityAnchorGO", root, 1.5f, 0f);
		menu.cityAnchorGO = cityScreen;
		menu.cityNameLabelGO = Label("cityNameLabelGO", cityScreen).gameObject;
		menu.NewCityGO = Sprite("NewCityGO", cityScreen).gameObject;
		// There are six Stars objects, one per stat, and each field keeps the GameObject rather
		// than the Stars component.
		menu.loadSpeedStarGO = Obj("loadSpeedStarGO", cityScreen, typeof(Stars));
		menu.FreezeStrengthStarGO = Obj("FreezeStrengthStarGO", cityScreen, typeof(Stars));
		menu.iceQualityStarGO = Obj("iceQualityStarGO", cityScreen, typeof(Stars));
		menu.speedStarGO = Obj("speedStarGO", cityScreen, typeof(Stars));
		menu.capacityStarGO = Obj("capacityStarGO", cityScreen, typeof(Stars));
		menu.deliverySpeedStarGO = Obj("deliverySpeedStarGO", cityScreen, typeof(Stars));
		Btn("StartFutileDev", cityScreen, menuGO);
		// Shop leads to the Store screen and BackToMain to the Main screen; both buttons are built
		// by MenuButton, which takes the menu and the store.
		MenuButton("ShopButton", cityScreen, Menu.ButtonType.ScreenButton, menu, store).screen = Menu.Screens.Store;
		MenuButton("BackToMain", cityScreen, Menu.ButtonType.BackButton, menu, store).screen = Menu.Screens.Main;
		// The star template is a 30 by 30 sprite under the root, and Menu keeps what Prefab
		// returns for it.
		menu.starPF = Prefab(Sprite("starPF", root, 30f, 30f).gameObject);

		BuildStore(root, menu, store);

		// Popups and overlays, parked above the screen.
		menu.overlayGO = Overlay("overlayGO", root);
		menu.overlayGameGO = Overlay("overlayGameGO", root);
		GameObject popUp = Anchor("popUpAnchorGO", root, 0f, 1f);
		menu.popUpAnchorGO = popUp;
		Label("CityNameLabel", popUp);
		Label("CostsLabel", popUp);
		// BuyCity is a MenuButton of type BuyCityButton, while the cancel button next to it sends
		// CancelPopups to menuGO, as the other popups below do.
		MenuButton("BuyCity", popUp, Menu.ButtonType.BuyCityButton, menu, store);
		Btn("CancelPopups", popUp, menuGO);
		GameObject getMoreMoney = Anchor("getMoreMoneyAnchorGO", root, 0f, 1f);
		// The menu and the store share this one popup object.
		menu.getMoreMoneyAnchorGO = store.getMoreMoneyAnchorGO = getMoreMoney;
		Button getCoins = MenuButton("GetCoins", getMoreMoney, Menu.ButtonType.ScreenButton, menu, store);
		getCoins.screen = Menu.Screens.Store;
		getCoins.slot = Purchases.SlotType.IAP;
		// Besides acting as a MenuButton that opens the store on its IAP slot, GetCoins also sends
		// HideGetMoreMoney to menuGO on the same click.
		Message(getCoins.gameObject, menuGO, "HideGetMoreMoney", UIButtonMessage.Trigger.OnClick);
		Btn("HideGetMoreMoney", getMoreMoney, menuGO);
		GameObject perfReset = Anchor("perfResetConfirmGO", root, 0f, 1f);
		// The reset confirmation is shared by Menu and DebugGUI.
		menu.perfResetConfirmGO = debug.perfResetConfirmGO = perfReset;
		Btn("ResetPlayerPrefs", perfReset, menuGO);
		Btn("CancelPopups", perfReset, menuGO);

		GameObject credits = Anchor("creditsAnchorGO", root, 0f, 1f);
		menu.creditsAnchorGO = credits;
		GameObject scroller = Obj("CreditsScroller", credits);
		// The credits panel clips a 500 by 700 area centred on the scroller.
		scroller.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 500f, 700f);
		CreditsScroller creditsScroller = scroller.AddComponent<CreditsScroller>();
		creditsScroller.panel = scroller.GetComponent<UIPanel>();
		creditsScroller.draggablePanel = scroller.AddComponent<ExtendableDraggablePanel>();
		// Unlike the store's panel, this draggable panel has its scale set to Vector3.up.
		creditsScroller.draggablePanel.scale = Vector3.up;
		// The contents object carries a BoxCollider and is linked to the same draggable panel; the
		// scroller also keeps the UIPanel and that collider.
		GameObject contents = Obj("contents", scroller, typeof(BoxCollider));
		creditsScroller.contents = contents.AddComponent<ExtendableDraggablePanelContents>();
		creditsScroller.contents.draggablePanel = creditsScroller.draggablePanel;
		creditsScroller.contentsCollider = contents.GetComponent<BoxCollider>();
		Label("Label", contents, "Credits");
		Btn("DismissCredits", credits, menuGO);

		// Both sub-builders come after the overlays and the main anchor, which BuildFacebook reads
		// from menu.
		BuildDailyGift(root, menu);
		BuildFacebook(root, menu, uiCamera);

		// Debug panels: cheats, the level panel with its button prefab, the coin-pack apology.
		GameObject debugPanel = Anchor("DebugPanelGO", root, 0f, 1f);
		// The debug panel is shared by Menu and DebugGUI, and every button on it sends to menuGO.
		menu.DebugPanelGO = debug.DebugPanelGO = debugPanel;
		Btn("DebugMoney", debugPanel, menuGO);
		Btn("DebugUnlockCities", debugPanel, menuGO);
		Btn("DebugBuyCities", debugPanel, menuGO);
		Btn("DebugAddXP", debugPanel, menuGO);
		Btn("ShowDailyGiftDebug", debugPanel, menuGO);
		GameObject levelPanel = Anchor("levelPanelGO", root, 0f, 1f);
		debug.levelPanelGO = levelPanel;
		// The level grid stacks its children vertically, with rows 100 apart.
		UIGrid levelGrid = Obj("Grid", levelPanel).AddComponent<UIGrid>();
		levelGrid.arrangement = UIGrid.Arrangement.Vertical;
		levelGrid.cellHeight = 100f;
		Btn("CancelPopups", levelPanel, menuGO);
		debug.iapPardonGO = Anchor("iapPardonGO", root, 0f, 1f);
		Btn("CancelPopups", debug.iapPardonGO, menuGO);
		// The level button template carries a BoxCollider and a UIButtonMessageArg, plus a Button
		// of type Button, and DebugGUI keeps what Prefab returns.
		GameObject levelButton = Obj("startGame", root, typeof(BoxCollider), typeof(UIButtonMessageArg));
		levelButton.AddComponent<Button>().type = Menu.ButtonType.Button;
		Label("Label", levelButton);
		Sprite("Background", levelButton);
		debug.levelDebugButtonPF = Prefab(levelButton);

		// The three ray sprites are children of the main screen, and SunRays receives them as an
		// array.
		UISprite[] rays = new UISprite[3];
		for (int i = 0; i < rays.Length; i++)
			rays[i] = Sprite("Ray" + (i + 1), main);
		Obj("SunRays", main).AddComponent<SunRays>().sprites = rays;
	}

	/// <summary>
	/// The store: tabs, the scroll panel with the five grids of cards (built by StoreGUI from the card prefabs), the
	/// coin-pack notice and the back button.
	/// </summary>
	static void BuildStore(GameObject root, Menu menu, StoreGUI store)
	{
		// The store screen is anchored at (1.5, 0), like the city screen. Setting transform.parent
		// moves StoreGUI's object under it while keeping its world position.
		GameObject storeScreen = Anchor("storeAnchorGO", root, 1.5f, 0f);
		menu.storeAnchorGO = storeScreen;
		store.transform.parent = storeScreen.transform;
		// The tabs and the back button sit on a separate anchor at the same offset, not on the
		// store screen itself.
		GameObject storeInterface = Anchor("storeInterfaceGO", root, 1.5f, 0f);
		menu.storeInterfaceGO = storeInterface;
		Button back = MenuButton("storeBackButtonGO", storeInterface, Menu.ButtonType.BackButton, menu, store);
		// Back from the store leads to the City screen.
		back.screen = Menu.Screens.City;
		menu.storeBackButtonGO = back.gameObject;

		store.storeTabsContainerGO = Obj("storeTabsContainerGO", storeInterface);
		store.storeTabsGO = Obj("storeTabsGO", store.storeTabsContainerGO);
		// StoreGUI lays the tabs out rightwards from here, the screen's left edge less a margin.
		store.storeTabsGO.transform.localPosition = new Vector3(10f - SCREEN_WIDTH * 0.5f, 450f, 0f);
		// The tabs are created in this order, and only the Truck tab has firstTab set.
		foreach (Purchases.SlotType slot in new Purchases.SlotType[] { Purchases.SlotType.Truck, Purchases.SlotType.Depot, Purchases.SlotType.Skins, Purchases.SlotType.Special, Purchases.SlotType.IAP })
		{
			Button tabButton = MenuButton(slot + "Tab", store.storeTabsGO, Menu.ButtonType.Tab, menu, store);
			tabButton.slot = slot;
			tabButton.firstTab = slot == Purchases.SlotType.Truck;
			Tab tab = tabButton.gameObject.AddComponent<Tab>();
			tab.button = tabButton;
			// The tab background is the target of the UIImageButton that MenuButton gives the
			// button, and it is scaled to 100 by 80.
			tab.background = tabButton.GetComponent<UIImageButton>().target;
			tab.background.transform.localScale = new Vector3(100f, 80f, 1f);
			tab.sprite = Sprite("Sprite", tabButton.gameObject);
			tab.point = Sprite("Point", tabButton.gameObject);
		}

		GameObject panel = Obj("storeScrollpanelGO", storeScreen);
		// The scroll area clips a 600 by 800 window centred 200 below the panel's origin.
		panel.AddComponent<UIPanel>().clipRange = new Vector4(0f, -200f, 600f, 800f);
		store.storeScrollpanelGO = panel;
		store.dp = panel.AddComponent<ExtendableDraggablePanel>();
		GameObject scrollAnchor = Obj("storeScrollanchorB", panel, typeof(BoxCollider));
		// The collider object is linked to the store's draggable panel, and the store also keeps
		// the BoxCollider itself.
		scrollAnchor.AddComponent<ExtendableDraggablePanelContents>().draggablePanel = store.dp;
		store.storeScrollanchorB = scrollAnchor.GetComponent<BoxCollider>();
		store.storeGridGO = Obj("storeGridGO", panel);
		store.shopCenter = store.storeGridGO.AddComponent<ShopCenterOnChild>();
		store.shopCenter.storeGUI = store;
		// The five grids are children of storeGridGO, which carries ShopCenterOnChild, and each
		// grid is tagged with its slot type.
		store.truckGridGO = Grid("truckGridGO", store.storeGridGO, Purchases.SlotType.Truck);
		store.depotGridGO = Grid("depotGridGO", store.storeGridGO, Purchases.SlotType.Depot);
		store.skinsGridGO = Grid("skinsGridGO", store.storeGridGO, Purchases.SlotType.Skins);
		store.specialsGridGO = Grid("specialsGridGO", store.storeGridGO, Purchases.SlotType.Special);
		store.iapGridGO = Grid("iapGridGO", store.storeGridGO, Purchases.SlotType.IAP);
		store.SocialGridGO = Obj("SocialGridGO", storeScreen);
		// The coin-pack notice is a fixed-text label, and only its GameObject is kept.
		store.iapGridExcuseGO = Label("iapGridExcuseGO", storeScreen, "Coin packs are not available.").gameObject;

		GameObject notice = Anchor("iapNoticeGO", root, 0f, 1f);
		store.iapNoticeGO = notice;
		IAPNotice iapNotice = notice.AddComponent<IAPNotice>();
		iapNotice.nameLabel = Label("nameLabel", notice);
		iapNotice.descriptionLabel = Label("descriptionLabel", notice);
		iapNotice.sprite = Sprite("sprite", notice);
		// Close sends its message to the notice object itself rather than to the menu or the
		// store.
		Btn("Close", notice, notice);

		// Both card templates come from Card and differ only in their name, their tag and the name
		// of their buy button.
		store.storeItemPF = Prefab(Card("storeItemPF", root, "StoreButton", "BuyAnItem", menu, store));
		store.iapItemPF = Prefab(Card("iapItemPF", root, "IAPButton", "BuyAnIap", menu, store));
	}

	/// <summary>A store card: its widgets and the buy button (named after the StoreGUI method its click reaches).</summary>
	static GameObject Card(string name, GameObject parent, string tag, string buttonName, Menu menu, StoreGUI store)
	{
		// Builds one card under parent and returns its GameObject for Prefab.
		GameObject card = Obj(name, parent, typeof(UIPanel));
		// Unity throws when a tag is not defined in the project's tag list, so StoreButton and
		// IAPButton must exist there.
		card.tag = tag;
		StoreItem item = card.AddComponent<StoreItem>();
		item.background = Sprite("background", card, 600f, 220f);
		// name here is StoreItem's own label field, which takes a UILabel, not the object's name
		// string.
		item.name = Label("name", card);
		item.description = Label("description", card);
		item.adRemovalNotice = Label("adRemovalNotice", card, "Any purchase removes the ads!");
		// The ad notice's label is disabled from the start, though its object stays active.
		item.adRemovalNotice.enabled = false;
		item.sprite = Sprite("sprite", card);
		item.popular = Sprite("popular", card);
		item.road = Sprite("road", card);
		item.bonusSprite = Sprite("bonusSprite", card);
		item.bonusLabel = Label("bonusLabel", card);
		item.button = MenuButton(buttonName, card, Menu.ButtonType.BuyButton, menu, store);
		// BuyButton sits on the buy button's object, and it uses the UIImageButton's target as its
		// background. Its price label and coin sprite are children of the button.
		item.buyButton = item.button.gameObject.AddComponent<BuyButton>();
		item.buyButton.background = item.button.GetComponent<UIImageButton>().target.gameObject;
		item.buyButton.price = Label("price", item.button.gameObject);
		item.buyButton.coin = Sprite("coin", item.button.gameObject);
		return card;
	}

	/// <summary>
	/// Makes one vertical, sorted grid for a slot type. Its cell height of 240 leaves a gap of 20
	/// between cards, whose backgrounds are 220 high.
	/// </summary>
	static GameObject Grid(string name, GameObject parent, Purchases.SlotType slot)
	{
		GameObject go = Obj(name, parent, typeof(StoreGrid));
		go.GetComponent<StoreGrid>().slot = slot;
		UIGrid grid = go.AddComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 240f;
		// A sorted NGUI grid orders its children by name.
		grid.sorted = true;
		return go;
	}

	static GameObject Overlay(string name, GameObject parent)
	{
		// An overlay is anchored at (0, 1.5), and its tiled sprite starts at alpha 0.
		GameObject go = Anchor(name, parent, 0f, 1.5f);
		go.AddComponent<UITiledSprite>().alpha = 0f;
		return go;
	}

	/// <summary>An on/off button whose "Off" child shows while the setting is off.</summary>
	static GameObject ToggleButton(string method, GameObject parent, GameObject target)
	{
		GameObject go = Btn(method, parent, target);
		Sprite("Background", go);
		Sprite("Off", go);
		// UIImageButtonExt is given the name of the Off child, and disableChildOnPress is set on
		// it.
		UIImageButtonExt image = go.AddComponent<UIImageButtonExt>();
		image.childSprite = "Off";
		image.disableChildOnPress = true;
		return go;
	}

	/// <summary>The daily gift popup: the gift to open, the five day tiles and Continue.</summary>
	static void BuildDailyGift(GameObject root, Menu menu)
	{
		// The gift popup is anchored at (0, 1). Its buttons send to the popup object itself, where
		// DailyController sits, not to the menu.
		GameObject gift = Anchor("dailyGiftGO", root, 0f, 1f);
		menu.dailyGiftGO = gift;
		DailyController daily = gift.AddComponent<DailyController>();
		daily.menu = menu;
		// The shine is an empty object holding two shine sprites, and DailyController keeps its
		// Transform.
		daily.shine = Obj("shine", gift).transform;
		Sprite("Shine1", daily.shine.gameObject);
		Sprite("Shine2", daily.shine.gameObject);
		daily.contents = Sprite("contents", gift).transform;
		daily.giftOutlineSprite = Sprite("giftOutlineSprite", gift).transform;
		// The gift sprite gets a message to the popup object and a BoxCollider, so the sprite can
		// receive the click that the message forwards.
		daily.giftSprite = Sprite("GiftClick", gift).transform;
		Message(daily.giftSprite.gameObject, gift, "GiftClick", UIButtonMessage.Trigger.OnClick);
		daily.giftSprite.gameObject.AddComponent<BoxCollider>();
		daily.giftWhiteSprite = Sprite("giftWhiteSprite", gift).transform;
		// Continue sends its message to the popup object, and its background and label are created
		// as children of the button.
		daily.continueButton = Btn("Continue", gift, gift).transform;
		Sprite("Background", daily.continueButton.gameObject);
		Label("Label", daily.continueButton.gameObject, "Continue");
		daily.buttonLabel = Label("buttonLabel", gift);
		daily.coinSprite = Sprite("coinSprite", gift);
		// The popup's own cancelPopup goes to the popup object, unlike the CancelPopups buttons
		// elsewhere, which send to menuGO.
		Btn("cancelPopup", gift, gift);
		DailyButton[] days = new DailyButton[5];
		for (int i = 0; i < days.Length; i++)
		{
			days[i] = Add<DailyButton>("dailyButton" + (i + 1), gift);
			// dayIndex is 1-based: days[0] gets 1, and days[4] gets 5.
			days[i].dayIndex = i + 1;
			days[i].background = Sprite("background", days[i].gameObject).gameObject;
			days[i].sprite = Sprite("sprite", days[i].gameObject);
			days[i].check = Sprite("check", days[i].gameObject).gameObject;
		}
		// The tiles are handed over as five separate fields rather than as the array.
		daily.dailyButton1 = days[0];
		daily.dailyButton2 = days[1];
		daily.dailyButton3 = days[2];
		daily.dailyButton4 = days[3];
		daily.dailyButton5 = days[4];
	}

	/// <summary>Facebook in the menu: login and logout, the first-run prompt and the highscore panel.</summary>
	static void BuildFacebook(GameObject root, Menu menu, Camera uiCamera)
	{
		// This reads menu.mainMenuAnchorGO, and the next lines read menu.overlayGO, so Build must
		// have set both before calling this method.
		GameObject main = menu.mainMenuAnchorGO;
		GameObject fbGO = Obj("FacebookInterfaceMenu", root);
		FacebookInterfaceMenu fb = fbGO.AddComponent<FacebookInterfaceMenu>();
		menu.facebookref = fb;
		fb.menuref = menu;
		fb.overlayGO = menu.overlayGO;
		// The login and logout buttons sit on the main screen but send to the Facebook object.
		fb.fbLoginButton = Btn("CallFBLogin", main, fbGO);
		fb.fbLogoutButton = Btn("CallFBLogout", main, fbGO);
		// Menu keeps the highscore button, while its click goes to the Facebook object.
		menu.hiscoresButtonGO = Btn("ShowHighscore", main, fbGO);

		fb.popupGO = Anchor("popupGO", root, 0f, 1f);
		Label("Label", fb.popupGO);
		Btn("ConfirmPopup", fb.popupGO, fbGO);
		// The invite popup is created as an empty anchor with no children.
		fb.invitePopupGO = Anchor("invitePopupGO", root, 0f, 1f);
		fb.firstLoginGO = Anchor("firstLoginGO", root, 0f, 1f);
		// CallFBLogin appears three times, on the main screen, in this first-run prompt and on the
		// highscore panel, and every instance sends to fbGO.
		Btn("CallFBLogin", fb.firstLoginGO, fbGO);
		Btn("CancelLoginInvite", fb.firstLoginGO, fbGO);

		GameObject highscores = Anchor("highscorePanel", root, 0f, 1f);
		fb.highscorePanel = highscores;
		fb.highscoreLoginButton = Btn("CallFBLogin", highscores, fbGO);
		Btn("HideScores", highscores, fbGO);
		// The score list is a draggable UIPanel clipped to 500 by 700, and its contents sit under
		// listParent, whose BoxCollider is also kept.
		GameObject scores = Obj("scorePanel", highscores, typeof(UIPanel), typeof(UIDraggablePanel));
		fb.scorePanel = scores.GetComponent<UIPanel>();
		fb.scorePanel.clipRange = new Vector4(0f, 0f, 500f, 700f);
		fb.listParent = Obj("listParent", scores, typeof(BoxCollider));
		fb.listB = fb.listParent.GetComponent<BoxCollider>();
		GameObject viewport = Obj("Viewport", highscores, typeof(Camera));
		// The viewport camera starts disabled. UIViewport takes the UI camera as its source and
		// the TopLeft and BottomRight transforms as its corners.
		viewport.GetComponent<Camera>().enabled = false;
		UIViewport view = viewport.AddComponent<UIViewport>();
		view.sourceCamera = uiCamera;
		view.topLeft = Obj("TopLeft", highscores).transform;
		view.bottomRight = Obj("BottomRight", highscores).transform;

		// The highscore row template carries three labels and a UITexture, and the Facebook
		// component keeps what Prefab returns for it.
		GameObject row = Obj("highscoreEntreePF", root);
		HighscoreEntree entree = row.AddComponent<HighscoreEntree>();
		entree.posL = Label("posL", row);
		entree.nameL = Label("nameL", row);
		entree.scoreL = Label("scoreL", row);
		entree.texT = Add<UITexture>("texT", row);
		fb.highscoreEntreePF = Prefab(row);
	}
}
