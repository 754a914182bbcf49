/*
 * Runs the front-end menu. Screens slide in and out with Go tweens, pop-ups appear over a dimming
 * overlay, and the game scene starts through the loading screen controller. Start reads the sound
 * settings and the last launch time from PlayerPrefs, spawns the upgrade stars and may show the
 * daily gift. On the first frame, LateUpdate jumps to a screen requested through the static
 * gotoScreen and gotoStoreTab, or to the city screen. SwitchScreens records the current anchor,
 * its index and the previous screen type, which the Escape handler in Update uses to step back;
 * mPopupState, set by ToggleOverlay, makes Escape close pop-ups first.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	/// <summary>
	/// Screens the menu can show; None in gotoScreen means no screen was requested.
	/// </summary>
	public enum Screens {
		None,
		Main,
		City,
		Store
	}
	
	public enum ButtonType {
		Button,
		Tab,
		BuyButton,
		BackButton,
		ScreenButton,
		CityButton,
		BuyCityButton,
		CityPrice,
		EquipButton,
		IAPCityButton
	}
	
	/// <summary>
	/// Static, so a value set before the menu scene loads is still there; LateUpdate reads it on
	/// the first frame and resets it to None.
	/// </summary>
	public static Screens gotoScreen = Screens.None;
	/// <summary>
	/// Store tab to open along with gotoScreen; LateUpdate only reads it when gotoScreen is Store.
	/// </summary>
	public static Purchases.SlotType gotoStoreTab = Purchases.SlotType.None;
	
	public SwipeController swipeController;
	public GameObject moneyLabelGO, storeInterfaceGO, storeBackButtonGO, restorePurchasesButtonGO,
		loadSpeedStarGO, FreezeStrengthStarGO, iceQualityStarGO, speedStarGO, capacityStarGO, deliverySpeedStarGO;

	public GameObject mainMenuAnchorGO, cityAnchorGO, storeAnchorGO, creditsAnchorGO;
	public GameObject starPF, cityNameLabelGO, settingAnchorGO, popUpAnchorGO,
		getMoreMoneyAnchorGO, perfResetConfirmGO, dailyGiftGO;

	public GameObject EnvironmentBackgroundGO, NewCityGO, DebugPanelGO;
	public GameObject MusicButtonGO, SFXButtonGO, overlayGO, hiscoresButtonGO, overlayGameGO;

	public Texture backgroundForestT, backgroundUrbanT, backgroundDesertT;

	/// <summary>
	/// True while a pop-up overlay is up; Escape then closes pop-ups instead of changing screens.
	/// </summary>
	private bool mPopupState = false;
	private Screens mCurrentScreenType;
	/// <summary>
	/// Screen before the last real switch; Escape returns to it from any screen other than Main and
	/// City.
	/// </summary>
	private Screens mOldScreenType;
	private UIAnchor mCurrentScreen;
	/// <summary>
	/// Order of the current screen (Main 0, City 1, Store 3) that sets the slide direction. The
	/// start value -2 is below all of them, so the first switch slides the old screen out to the
	/// left.
	/// </summary>
	private int mCurrentScreenIndex;

	private UIAnchor mTabsAnchorTruck, mTabsAnchorDepot;
	private UISprite mTruckSprite, mDepotSprite;
	
	public StoreGUI storeref;
	public DebugGUI debugref;
	public FacebookInterfaceMenu facebookref;

	/// <summary>
	/// Makes the start-up navigation in LateUpdate run only once.
	/// </summary>
	private bool mFresh = true;
	public bool enableIAP = true;

	private Environment.Type mCurrentenvironment;

	void Awake() {
		// Done in Awake, so Purchases is ready before Start reads money and ranks from it.
		Purchases.Init();

		restorePurchasesButtonGO.SetActive(false);
	}
	
	void Start() {
		//init sfx
		if(!PlayerPrefs.HasKey("sfx")) {
			PlayerPrefs.SetInt("sfx", 1);
		}
		NGUITools.soundVolume = PlayerPrefs.GetInt("sfx");
		// The button's child image shows the off state, so the stored 1 (on) maps to false.
		SFXButtonGO.GetComponent<UIImageButtonExt>().enableChild = (PlayerPrefs.GetInt("sfx") == 1) ? false : true;
		SFXButtonGO.GetComponent<UIImageButtonExt>().UpdateImage();
		
		//init music
		if(!PlayerPrefs.HasKey("music")) {
			PlayerPrefs.SetInt("music", 1);
		}
		BackgroundMusic.SetVolume(false);
		MusicButtonGO.GetComponent<UIImageButtonExt>().enableChild = (PlayerPrefs.GetInt("music") == 1) ? false : true;
		MusicButtonGO.GetComponent<UIImageButtonExt>().UpdateImage();
		
		//Do the stuff!
		moneyLabelGO.GetComponent<MoneyDisplay>().money = Purchases.GetMoney();

		// Each row gets its star count once here; UpdateStars later fills them by rank.
		loadSpeedStarGO.GetComponent<Stars>().Spawn(starPF, 16);
		FreezeStrengthStarGO.GetComponent<Stars>().Spawn(starPF, 16);
		iceQualityStarGO.GetComponent<Stars>().Spawn(starPF, 24);
		speedStarGO.GetComponent<Stars>().Spawn(starPF, 24);
		capacityStarGO.GetComponent<Stars>().Spawn(starPF, 3);
		deliverySpeedStarGO.GetComponent<Stars>().Spawn(starPF, 16);

		// Main is on screen at launch; recording its anchor lets the first SwitchScreens slide it
		// away.
		mCurrentScreen = mainMenuAnchorGO.GetComponent<TweenableUIAnchor>();
		mCurrentScreenType = Screens.Main;
		mOldScreenType = Screens.None;
		mCurrentScreenIndex = -2;
		
		LoadingScreenController.instance.isLoadingDone = true;

		// lastDate holds DateTime.ToBinary as a string, rewritten at the end of every Start.
		if(PlayerPrefs.HasKey("lastDate")) {
			System.DateTime currentDate = System.DateTime.Now;
			long dateAsBinary = System.Convert.ToInt64(PlayerPrefs.GetString("lastDate"));
			System.DateTime lastDate = System.DateTime.FromBinary(dateAsBinary);
			System.TimeSpan timeSinceLast = currentDate.Subtract(lastDate);
			Debug.Log("Time since last start: "+timeSinceLast);
			
			// The gift depends on a change of calendar day, not on 24 hours passing: 23:50 then
			// 00:10 the next day qualifies. The flag passed is whether less than 48 hours have
			// passed (20 minutes gives true; a gap of three days gives false).
			if(lastDate.Day != currentDate.Day || lastDate.Month != currentDate.Month || lastDate.Year != currentDate.Year) {
				if(PlayerPrefs.HasKey("dailyProgress")) {
					// No gift once dailyProgress reaches 5; a missing key still shows it.
					if(PlayerPrefs.GetInt("dailyProgress") < 5) {
						ShowDailyGift((timeSinceLast.TotalHours < 48));
					}
				} else {
					ShowDailyGift((timeSinceLast.TotalHours < 48));
				}
			}
		} else {
			Debug.Log("First run, or playerPrefs are reset!");
		}
		// Written after the check, so the next launch compares against this one.
		PlayerPrefs.SetString("lastDate", System.DateTime.Now.ToBinary().ToString());

	}
	
	/// <summary>
	/// Runs as the onComplete of the gift panel's tween, so DailyController plays only after the
	/// panel has slid in.
	/// </summary>
	private void ActivateGift() {
		Piwik.LogWindow("menu/daily");
		GA.API.Design.NewEvent("Menu:DailyGift:Activate");
		dailyGiftGO.GetComponent<DailyController>().Play();
	}
	
	/// <summary>
	/// Moves the debug panel out (offset y 1) and raises the overlay, which sets mPopupState so
	/// Escape cancels the gift. The gift panel then slides to offset 0 after a 0.5 s delay.
	/// </summary>
	public void ShowDailyGift(bool yesterday) {
		dailyGiftGO.GetComponent<DailyController>().Init(yesterday);
		Go.to(DebugPanelGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).setEaseType(EaseType.BackOut));
		
		ToggleOverlay(true);
		Go.to(dailyGiftGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).
			setEaseType(EaseType.BackOut).onComplete(c=>ActivateGift()).setDelay(0.5f));
	}
	
	/// <summary>
	/// Debug builds open the debug level panel. Other builds start the current city's next level,
	/// or only log when the city has no levels.
	/// </summary>
	private void StartFutileDev() {
		if(Debug.isDebugBuild) {
			debugref.ShowLevelPanel();
		} else {
			
			CityInfo.City city = CityInfo.GetCity(Environment.currentEnvironment, Environment.currentCity);
			if(city.levelCount > 0) {
				// World.level and World.city are set before the Game scene load is requested.
				World.level = city.NextLevel();
				World.city = city;

				Debug.Log(">>>Start game: "+EnvironmentTypeExtensions.environmentString(World.city.environment)+World.city.index+": "+World.level);
				LoadingScreenController.instance.LoadWithInfo("Game");
			} else {
				Debug.Log(">>>Whoops! no levels for this city!");
			}
		}
	}
	
	/// <summary>
	/// The level name is "level" plus the number, e.g. 3 gives "level3", for the current
	/// environment and city.
	/// </summary>
	private void startGame(int givenLevel) {
		Debug.Log("Start level: "+givenLevel);

		CityInfo.City city = CityInfo.GetCity(Environment.currentEnvironment, Environment.currentCity);
		World.level = "level"+givenLevel;
		World.city = city;

		Debug.Log(">>>Start game: "+EnvironmentTypeExtensions.environmentString(World.city.environment)+World.city.index+": "+World.level);
		LoadingScreenController.instance.LoadWithInfo ("Game");
	}
	
	
	/// <summary>
	/// Wipes all saved prefs, resets money, city and purchase state, then reloads the Menu scene so
	/// its components start again from defaults.
	/// </summary>
	private void ResetPlayerPrefs() {
		print("reset!");
		PlayerPrefs.DeleteAll();
		
		Purchases.SetMoney(0);
		CityInfo.Reset();
		Purchases.Reset();
		Environment.currentCity = 0;
		
		LoadingScreenController.instance.Load("Menu");
	}
	
	
	
	private bool mSettingsState = false;
	/// <summary>
	/// Each call flips between expanded and collapsed. Clip range, background scale and icon
	/// rotation all tween over 0.15 s, and analytics are logged only on opening.
	/// </summary>
	private void ToggleSettings() {
		mSettingsState = !mSettingsState;
		
		print("toggle settings to "+mSettingsState);
		
		if(mSettingsState) {
			Piwik.LogWindow("menu/settings");
			GA.API.Design.NewEvent("Menu:Open:Settings");
		}
			
		if(mSettingsState) {
			// NGUI clipRange is (centre x, centre y, width, height). A centre of 190,55 for a
			// 380x110 area keeps the left edge at 0, so the panel widens to the right. Collapsing
			// returns it to a 110x110 square centred at 55,55.
			Go.to(settingAnchorGO.GetComponent<UIPanel>(), 0.15f, new TweenConfig().vector4Prop("clipRange", new Vector4(190f, 55f, 380.0f, 110f)).setEaseType(EaseType.BackOut));
			Go.to(settingAnchorGO.transform.Find("Settings_BG"), 0.15f, new TweenConfig().scale(new Vector3(380f, 110f, 1.0f)).setEaseType(EaseType.BackOut));
			// +360 on open and -360 on close spin the icon in opposite directions.
			Go.to(settingAnchorGO.transform.Find("Settings"), 0.15f, new TweenConfig().localRotation(new Vector3(0.0f, 0.0f, 360.0f)).setEaseType(EaseType.BackOut));
			
			if(Debug.isDebugBuild) {
				Go.to(DebugPanelGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).setEaseType(EaseType.BackOut));
			}
			
			// The hiscores button is hidden while settings are open and shown again on close.
			hiscoresButtonGO.SetActive(false);
		} else {
			Go.to(settingAnchorGO.GetComponent<UIPanel>(), 0.15f, new TweenConfig().vector4Prop("clipRange", new Vector4(55f, 55f, 110.0f, 110f)).setEaseType(EaseType.BackOut));
			Go.to(settingAnchorGO.transform.Find("Settings_BG"), 0.15f, new TweenConfig().scale(new Vector3(110f, 110f, 1.0f)).setEaseType(EaseType.BackOut));
			Go.to(settingAnchorGO.transform.Find("Settings"), 0.15f, new TweenConfig().localRotation(new Vector3(0.0f, 0.0f, -360.0f)).setEaseType(EaseType.BackOut));
			
			if(Debug.isDebugBuild) {
				Go.to(DebugPanelGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).setEaseType(EaseType.BackOut));
			}
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				restorePurchasesButtonGO.SetActive(false);
			}
			hiscoresButtonGO.SetActive(true);
		}

	}
	
	private void ToggleSettingsBGDark() {
		// Sprite names must exist in the background's atlas; "button_pressed" gives the dark look
		// and "button" the light one.
		settingAnchorGO.transform.Find("Settings_BG").GetComponent<UISprite>().spriteName = "button_pressed";
	}
	
	private void ToggleSettingsBGLight() {
		settingAnchorGO.transform.Find("Settings_BG").GetComponent<UISprite>().spriteName = "button";
	}
	
	void Update() {
		// Unity reports the Android back key as Escape. Order: an open pop-up closes first; Main
		// quits the app; City always goes to Main; any other screen returns to mOldScreenType.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(mPopupState) {
				Debug.Log ("Back button. Popup");
				CancelPopups();
			} else if(mCurrentScreenType == Screens.Main) {
				Debug.Log ("Back button. "+mCurrentScreenType+" > quit App");
				Application.Quit();
			} else if(mCurrentScreenType == Screens.City) {
				Debug.Log ("Back button. "+mCurrentScreenType+" > "+Screens.Main);
				SwitchScreens(Screens.Main);
			} else {
				Debug.Log ("Back button. "+mCurrentScreenType+" > "+mOldScreenType);
				// There is only one step of history: Store returns to City, and the next Escape
				// then goes to Main through the City branch.
				SwitchScreens(mOldScreenType);
			}
			
		}
	}
	
	private float mEscTimer = 0.0f;
	
	public Screens currentScreen {
		get { return mCurrentScreenType; }
	}
	
	void LateUpdate() {
		// Delayed to the first LateUpdate, so Start has already set up the current screen.
		if(mFresh) {
			mFresh = false;
			
			if(gotoScreen != Screens.None) {
				SwitchScreens(gotoScreen);
				// SwitchScreens is called without a tab, so the requested tab is applied here
				// afterwards.
				if(gotoScreen == Screens.Store && gotoStoreTab != Purchases.SlotType.None) {
					storeref.SwitchTabs(gotoStoreTab);
				}
				// Requests are cleared so a later load of this scene opens normally unless asked
				// again.
				gotoScreen = Screens.None;
				gotoStoreTab = Purchases.SlotType.None;
				SetEnvironmentBackground();
			} else if(Environment.currentCity != 0) {
				SwitchScreens(Menu.Screens.City);
			} else {
				Piwik.LogWindow("menu/main");
				GA.API.Design.NewEvent("Menu:Open:Main");
			}
		}
	}

	/// <summary>
	/// SwitchScreens takes the city to show from Environment.currentEnvironment and currentCity.
	/// </summary>
	public void GotoCity(int givenCity, Environment.Type givenenvironment) {
		mCurrentenvironment = givenenvironment;
		SwitchScreens(Screens.City);
	}
	
	/// <summary>
	/// Each case prepares its screen and picks an anchor and an order index. Afterwards the old
	/// anchor slides out and the new one slides in, unless the target is already current.
	/// </summary>
	public void SwitchScreens(Screens givenScreen, Purchases.SlotType givenTab = Purchases.SlotType.None) {
		UIAnchor anchor = null;
		int anchorIndex = 0;
		
		switch(givenScreen) {
		case Screens.Main:
			print("to Main Menu");
			Piwik.LogWindow("menu/main");
			GA.API.Design.NewEvent("Menu:Open:Main");
			// BroadcastMessage calls MatchCityStatus on the children, refreshing the city buttons
			// before Main slides in.
			mainMenuAnchorGO.BroadcastMessage("MatchCityStatus");
			anchor = mainMenuAnchorGO.GetComponent<TweenableUIAnchor>();
			anchorIndex = 0;
			break;
		case Screens.City:
			print("to City Screen");
			Piwik.LogWindow("menu/city/"+CityInfo.GetCity(Environment.currentEnvironment, Environment.currentCity).name);
			GA.API.Design.NewEvent("Menu:Open:City:"+CityInfo.GetCity(Environment.currentEnvironment, Environment.currentCity).name);
			print("available upgrades: "+Purchases.GetNumberOfAvailableUpgrades());
			anchor = cityAnchorGO.GetComponent<TweenableUIAnchor>();
			anchorIndex = 1;
			cityNameLabelGO.GetComponent<UILabel>().text = CityInfo.GetCity(Environment.currentEnvironment, Environment.currentCity).name;
			// The background and stars are refreshed on every entry, so upgrades bought in the
			// store show on return.
			SetEnvironmentBackground();
			UpdateStars();
			// The new-city marker is placed at 290,-63 and grows from 0.01 scale with a bounce;
			// otherwise it is moved to y 200.
			if(CityInfo.NewCityAvailable()) {
				NewCityGO.transform.localPosition = new Vector3(290f, -63f, 0f);
				NewCityGO.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
				Go.to(NewCityGO.transform, 0.5f, new TweenConfig().scale(Vector3.one).setEaseType(EaseType.BounceIn).setDelay(0.2f));
			} else {
				NewCityGO.transform.localPosition = new Vector3(290f, 200f, 0f);
			}
			break;
		case Screens.Store:
			print("to Store Screen");
			storeref.ReadyStore();
			Piwik.LogWindow("menu/shop");
			GA.API.Design.NewEvent("Menu:Open:Shop");
			
			// Store's back button targets City here; HideGetMoreMoney points it at Main instead.
			storeBackButtonGO.GetComponent<Button>().screen = Screens.City;
			
			anchor = storeAnchorGO.GetComponent<TweenableUIAnchor>();
			anchorIndex = 3;

			// The tab is switched after ReadyStore, so it acts on the prepared store.
			if(givenTab != Purchases.SlotType.None) {
				Debug.Log("GOIGN TO TAB: "+givenTab);
				storeref.SwitchTabs(givenTab);
			}
			break;
		}
		
		// If the target is already on screen there is nothing to tween, and the return comes
		// before the history update, so Escape history stays unchanged.
		if(mCurrentScreen == anchor) { return; }
		
		// Direction comes from index order. Main (0) to City (1) gives -1.5, so Main exits left;
		// City back to Main gives 1.5, so City exits right. The incoming anchor always tweens to
		// offset 0.
		Go.to(mCurrentScreen, 0.3f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2((mCurrentScreenIndex < anchorIndex) ? -1.5f : 1.5f, 0.0f)).setEaseType(EaseType.ExpoOut));
		Go.to(anchor, 0.3f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).setEaseType(EaseType.ExpoOut));
		
		// The store's interface anchor slides in for index 2 or 3 and out to x 1.5 for the others.
		if(anchorIndex == 2 || anchorIndex == 3) {
			Go.to(storeInterfaceGO.GetComponent<TweenableUIAnchor>(), 0.3f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).setEaseType(EaseType.ExpoOut));
		} else {
			Go.to(storeInterfaceGO.GetComponent<TweenableUIAnchor>(), 0.3f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(1.5f, 0.0f)).setEaseType(EaseType.ExpoOut));
		}
		
		mCurrentScreen = anchor;
		mCurrentScreenIndex = anchorIndex;
		
		// The previous type is kept only on a real switch, for the Escape handler.
		mOldScreenType = mCurrentScreenType;
		mCurrentScreenType = givenScreen;
	}
	
	/// <summary>
	/// An environment other than these three leaves the current texture unchanged.
	/// </summary>
	private void SetEnvironmentBackground() {
		if(Environment.currentEnvironment == Environment.Type.Forest) {
			EnvironmentBackgroundGO.GetComponent<UITexture>().mainTexture = backgroundForestT;
		}
		if(Environment.currentEnvironment == Environment.Type.Urban) {
			EnvironmentBackgroundGO.GetComponent<UITexture>().mainTexture = backgroundUrbanT;
		}
		if(Environment.currentEnvironment == Environment.Type.Desert) {
			EnvironmentBackgroundGO.GetComponent<UITexture>().mainTexture = backgroundDesertT;
		}
	}

	private void UpdateStars() {
		// Depot stats use depot ranks and truck stats use truck ranks, each filled against that
		// stat's max rank.
		loadSpeedStarGO.GetComponent<Stars>().Fill(Purchases.GetDepotRank(Purchases.Stat.LoadSpeed), Purchases.GetMaxRank(Purchases.Stat.LoadSpeed));
		FreezeStrengthStarGO.GetComponent<Stars>().Fill(Purchases.GetDepotRank(Purchases.Stat.FreezeStrength), Purchases.GetMaxRank(Purchases.Stat.FreezeStrength));
		iceQualityStarGO.GetComponent<Stars>().Fill(Purchases.GetDepotRank(Purchases.Stat.IceQuality), Purchases.GetMaxRank(Purchases.Stat.IceQuality));

		speedStarGO.GetComponent<Stars>().Fill(Purchases.GetTruckRank(Purchases.Stat.Speed), Purchases.GetMaxRank(Purchases.Stat.Speed));
		capacityStarGO.GetComponent<Stars>().Fill(Purchases.GetTruckRank(Purchases.Stat.Capacity), Purchases.GetMaxRank(Purchases.Stat.Capacity));
		deliverySpeedStarGO.GetComponent<Stars>().Fill(Purchases.GetTruckRank(Purchases.Stat.DeliverySpeed), Purchases.GetMaxRank(Purchases.Stat.DeliverySpeed));
	}
	
	/// <summary>
	/// City button awaiting confirmation; set by InitiateCityPurchase when the city is affordable
	/// and read by BuyCity.
	/// </summary>
	private Button mCityButtonRef;
	
	public void InitiateCityPurchase(Button button) {
		CityInfo.City city = CityInfo.GetCity(button.environment, button.city);
		
		// Money equal to the cost is enough (500 against 500 passes). Otherwise the get-more-money
		// pop-up opens instead and mCityButtonRef is left unchanged.
		if(Purchases.GetMoney() >= city.cost) {
			mCityButtonRef = button;

			popUpAnchorGO.transform.Find("CityNameLabel").GetComponent<UILabel>().text = city.name;
			popUpAnchorGO.transform.Find("CostsLabel").GetComponent<UILabel>().text = ""+city.cost;
			
			Go.to(popUpAnchorGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).setEaseType(EaseType.BackOut));
		} else {
			Debug.Log ("require additional harvest gas");
			Go.to(getMoreMoneyAnchorGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).setEaseType(EaseType.BackOut));
		}
		// Either way the overlay goes up, so Escape cancels the open pop-up.
		ToggleOverlay(true);
	}
	
	/// <summary>
	/// Slides every pop-up to offset y 1 whether it is showing or not, so callers need not know
	/// which one is open, then drops both overlays.
	/// </summary>
	public void CancelPopups() {
		debugref.CancelPopups();
		
		mPopupState = false;
		Go.to(popUpAnchorGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).setEaseType(EaseType.BackOut));
		Go.to(getMoreMoneyAnchorGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).setEaseType(EaseType.BackOut));
		Go.to(perfResetConfirmGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).setEaseType(EaseType.BackOut));
		Go.to(dailyGiftGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).setEaseType(EaseType.BackOut));
		Go.to(creditsAnchorGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).setEaseType(EaseType.BackOut));

		ToggleOverlay(false);
		ToggleOverlayGame(false);
	}
	
	public void HideGetMoreMoney() {
		CancelPopups();
		// The store's back button now targets Main until SwitchScreens(Store) sets it to City
		// again.
		storeBackButtonGO.GetComponent<Button>().screen = Screens.Main;
	}
	
	/// <summary>
	/// Uses the button stored by InitiateCityPurchase. The cost goes through AddMoney so the label
	/// animates, and the max ranks are recalculated last so UpdateStars fills against the new
	/// maximum.
	/// </summary>
	public void BuyCity() {
		CityInfo.City city = CityInfo.GetCity(mCityButtonRef.environment, mCityButtonRef.city);
		AddMoney(-city.cost);
		city.Buy();

		mainMenuAnchorGO.BroadcastMessage("MatchCityStatus");
		
		ToggleOverlay(false);
		Go.to(popUpAnchorGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).setEaseType(EaseType.BackOut));

		Purchases.CalcMaxRanks();
	}
	
	public void AddMoney(int amount) {
		Purchases.AddMoney(amount);
		
		// The label pulses to scale 75 and back (two ping-pong iterations). Meanwhile
		// MoneyDisplay.money counts to the new total over 0.5 s, and each value set through its
		// property rewrites the text. A negative amount spends money.
		Go.to(moneyLabelGO.transform, 0.1f, new TweenConfig().scale(75f).setIterations(2, LoopType.PingPong));
		Go.to(moneyLabelGO.GetComponent<MoneyDisplay>(), 0.5f, new TweenConfig().intProp("money", Purchases.GetMoney()));
	}

	public void ToggleMusic() {
		BackgroundMusic.ToggleSound();
	}

	public void ToggleSFX() {
		if (PlayerPrefs.HasKey("sfx")) {
			// Any stored value above 0 becomes 0, else 1. A missing key counts as on, so the first
			// toggle mutes.
			PlayerPrefs.SetInt("sfx", (PlayerPrefs.GetInt("sfx") > 0) ? 0 : 1);
			NGUITools.soundVolume = PlayerPrefs.GetInt("sfx");
		} else {
			PlayerPrefs.SetInt("sfx", 0);
			NGUITools.soundVolume = 0f;
		}
	}

	public void ShowCredits() {
		ToggleOverlay(true);
		Piwik.LogWindow("menu/credits");
		GA.API.Design.NewEvent("Menu:Open:Credits");
		Go.to(creditsAnchorGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).
				setEaseType(EaseType.BackOut));
		// The credits scroll resets to its start position each time they open.
		creditsAnchorGO.GetComponentInChildren<CreditsScroller>().draggablePanel.ResetPosition();
	}
	
	public void DismissCredits() {
		ToggleOverlay(false);
		Go.to(creditsAnchorGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.0f)).
				setEaseType(EaseType.BackOut));
	}

	/// <summary>
	/// Showing fades to alpha 0.5 and moves the overlay to offset 0 almost at once. Hiding is
	/// chained: the fade to 0 finishes before the overlay moves to y 1.5, so the fade stays
	/// visible.
	/// </summary>
	public void ToggleOverlay(bool state) {
		mPopupState = state;
		if(state) {
			Go.to(overlayGO.GetComponent<UISprite>(), 0.3f, new TweenConfig().floatProp("alpha", 0.5f));
			Go.to(overlayGO.GetComponent<UIAnchor>(), 0.01f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).
					setEaseType(EaseType.BackOut));
		} else {
			TweenChain chain = new TweenChain();
			chain.append(new Tween(overlayGO.GetComponent<UISprite>(), 0.3f, new TweenConfig().floatProp("alpha", 0.0f)));
			chain.append(new Tween(overlayGO.GetComponent<UIAnchor>(), 0.01f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.5f)).
					setEaseType(EaseType.BackOut)));
			chain.play();
		}
	}
	
	/// <summary>
	/// Same show and hide sequence for the game overlay, but mPopupState is not touched, so Escape
	/// ignores this overlay.
	/// </summary>
	public void ToggleOverlayGame(bool state) {
		if(state) {
			Go.to(overlayGameGO.GetComponent<UISprite>(), 0.3f, new TweenConfig().floatProp("alpha", 0.5f));
			Go.to(overlayGameGO.GetComponent<UIAnchor>(), 0.01f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 0.0f)).
					setEaseType(EaseType.BackOut));
		} else {
			TweenChain chain = new TweenChain();
			chain.append(new Tween(overlayGameGO.GetComponent<UISprite>(), 0.3f, new TweenConfig().floatProp("alpha", 0.0f)));
			chain.append(new Tween(overlayGameGO.GetComponent<UIAnchor>(), 0.01f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0.0f, 1.5f)).
					setEaseType(EaseType.BackOut)));
			chain.play();
		}
	}
}
