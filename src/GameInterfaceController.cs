/*
 * Runs the in-level interface as a small state machine of start popup, play, pause, results and a
 * closing interstitial ad, switching screens by assigning currentState. Each State member has
 * methods prefixed with its name for entering, leaving, per-frame work and button clicks, and
 * Start registers each state's click handlers through AddButtonConnections. Play ends in
 * Game_Update once the town's ice energy and busy houses are used up and late pickups and payments
 * are settled. The results screen then credits money and XP, plays staggered tweens and counts
 * labels up through a FinishValueHolder. Reward popups on the results screen add coins that are
 * credited only when their okay button is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameInterfaceController : StateMachineBehaviourGUI
{

	/// <summary>
	/// Screens the controller moves through; Interstitial is only entered from the results screen,
	/// when ads are on and one is cached.
	/// </summary>
	public enum State
	{
		Start = 0,
		Game,
		Pause,
		Finished,
		Interstitial
	}

	/// <summary>
	/// Size of the buttons drawn by the Button helper, which stacks them one per 100 units of
	/// height.
	/// </summary>
	private const float BUTTON_WIDTH = 400.0f;
	private const float BUTTON_HEIGHT = 100.0f;

	/// <summary>
	/// Popups start at 0.3 of full size and grow to full size over POPUP_SPEED seconds with a
	/// back-out ease.
	/// </summary>
	private const float POPUP_BEGIN_SCALE = 0.3f;
	private const float POPUP_SPEED = 0.5f;
	/// <summary>
	/// The results screen is staggered in steps of FINISH_PART_DELAY: score counts at 0.5s, ice and
	/// the XP icon at 1.0s, the XP bar at 1.5s, the buttons at 1.75s and the new city or upgrades
	/// badge at 2.0s.
	/// </summary>
	private const float FINISH_PART_DELAY = 0.5f;
	private const float FINISH_PART_LENGTH = 0.5f;
	/// <summary>
	/// Seconds that must pass, with the level over and no pickups or payments outstanding, before
	/// the results screen opens.
	/// </summary>
	private const float GAME_END_DELAY = 1.0f;
	/// <summary>
	/// Shared scale-in config reused for the start, results and money popups; it runs on
	/// FixedUpdate, so it stalls while the time scale is 0.
	/// </summary>
	private TweenConfig mPopupTC;

	#region	INSPECTOR FIELDS

	public AdColonyHandler adColonyHandler;
	public VungleHandler vungleHandler;
	public ChartBoostHandler chartBoostHandler;
	public FacebookInterfaceGame facebookInterface;

	/// <summary>
	/// Dims the screen behind the money popup; it is shown with the popup and hidden again on okay.
	/// </summary>
	public GameObject overlay;

	public MeltIndicator meltIndicator;
	public ScoreLabel scoreLabel;
	public UILabel wishTimerLabel;
	public UILabel longestWaitLabel;
	public NGUIPickupHolder pickupHolder;
	public NGUIScreenEffect partyScreenEffect;
	public ScorePopups scorePopups;
	public WaveEffectHolder waveHolder;

	public GameObject tutorialTextParent;
	public GameObject tutorialTextPanelParent;
	public UILabel tutorialTextLabel;
	public UISprite tutorialTextPanel;
	public UISprite tutorialTextIceSprite;
	public GameObject tutorialMeltMeterPanel;

	public UIAnchor startAnchor;
	public SignalButton startStartButton;
	public UISprite startPanelBackground;

	public UIAnchor gameAnchor;
	public SignalButton gamePauseButton;
	public UISprite gameTimeIsUpGraphic;

	public UIAnchor pauseAnchor;
	public SignalButton pauseResumeButton;
	public SignalButton pauseExitButton;

	public GameEndSlotsController finishedGameEndSlotsController;
	/// <summary>
	/// Rebuilt on every entry to Finished; the count-up tweens drive its score, ice and xp
	/// properties by name.
	/// </summary>
	private FinishValueHolder mFinishValueHolder;
	public UIAnchor finishedAnchor;
	public SignalButton finishedContinueButton;
	public SignalButton finishedCityButton; // "CITY" button
	public SignalButton finishedPostFacebookButton;
	public SignalButton finishedWatchVideoButton;
	public SignalButton finishedMoneyOkayButton;
	public UILabel finishedCityTitle; // City title label on finish screen
	public UILabel finishedNewUpgradesLabel;
	public UILabel finishedScoreLabel;
	public UILabel finishedScoreBonusLabel;
	public UILabel finishedExperienceProgressLabel;
	public UILabel finishedExperienceProgressCountLabel;
	public UILabel finishedExperienceLabel;
	public UILabel finishedExperienceBonusLabel;
	public UILabel finishedMoneyTextLabel;
	public UISlider finishedXPSlider;
	public GameObject finishedNewCity;
	public GameObject finishedNewUpgrades;
	public Transform finishedScoreIcon;
	public Transform finishedExperienceIcon;
	public GameObject finishedMoneyPopup;
	/// <summary>
	/// Coins promised by the open money popup, kept until okay credits them and then reset to 0.
	/// </summary>
	private int finishedScoreForVideo;

	public UIAnchor showDebugAnchor;
	public SignalButton showDebugMenu;

	public UIAnchor debugAnchor;
	/// <summary>
	/// WishTimer.speed in twentieths, so each debug step changes it by 0.05; 1.0 is held as 20, and
	/// one plus click gives 21, or 1.05.
	/// </summary>
	private static int speed;
	public UILabel speedCurrent;
	public SignalButton speedPlus;
	public SignalButton speedMin;
	public SignalButton debugAlmostFinish;
	public SignalButton debugFinish;
	public SignalButton debugPickupToggle;
	public SignalButton debugPickupFreeze;
	public SignalButton debugPickupTurbo;
	public SignalButton debugPickupFill;
	public SignalButton debugPickupMoney;

	public GameObject HUD;
	public FacebookInterfaceGame facebookref;

	#endregion

	/// <summary>
	/// Cached in Start; the state methods read score, ice delivered and energy from it.
	/// </summary>
	private Town mTown;
	/// <summary>
	/// Seconds accumulated over the frames where the end conditions hold; compared against
	/// GAME_END_DELAY.
	/// </summary>
	private float mGameEndTimer;
	/// <summary>
	/// Score bonus copied aside when it is shown, so a later PopScore can count to score plus bonus
	/// after bonusScore has been zeroed.
	/// </summary>
	private int mBonusScore;

	/// <summary>
	/// Whether to cache and show the interstitial after the results screen; Start clears it for the
	/// hide_ads preference outside debug builds and for levels whose shorthand starts with urban-1.
	/// </summary>
	private bool mShowAds = true;

	private void Start()
	{
		mTown = World.instance.town;
		mPopupTC = new TweenConfig().scale ( Vector3.one, false ).setEaseType ( EaseType.BackOut );
		mPopupTC.setUpdateType (UpdateType.FixedUpdate);
		Go.to ( startAnchor.transform, POPUP_SPEED, mPopupTC );
		Go.to ( pauseAnchor.transform, POPUP_SPEED, mPopupTC );
		Go.to ( finishedAnchor.transform, POPUP_SPEED, mPopupTC );
		Go.killAllTweensWithTarget ( startAnchor.transform );
		Go.killAllTweensWithTarget ( pauseAnchor.transform );
		Go.killAllTweensWithTarget ( finishedAnchor.transform );

		// watch for button clicks
		AddButtonConnections( State.Start, new Dictionary<SignalButton, Action> {
				{ startStartButton, Start_StartClicked }
		});
		AddButtonConnections( State.Game, new Dictionary<SignalButton, Action> {
				{ gamePauseButton, Game_PauseClicked }
		});
		AddButtonConnections( State.Pause, new Dictionary<SignalButton, Action> {
				{ pauseResumeButton, Pause_ResumeClicked },
				{ pauseExitButton, Pause_ExitClicked }
		});
		AddButtonConnections( State.Finished, new Dictionary<SignalButton, Action> {
				{ finishedContinueButton, Finished_ContinueButtonClicked },
				{ finishedCityButton, Finished_CityButtonClicked },
				{ finishedMoneyOkayButton, Finished_MoneyOkayClicked },
		});

		// Debug buttons are subscribed directly rather than per state, so they act in any state.
		speedPlus.SignalClick += SpeedPlus;
		speedMin.SignalClick += SpeedMin;
		debugAlmostFinish.SignalClick += DebugAlmostFinish;
		debugFinish.SignalClick += DebugFinish;
		debugPickupToggle.SignalClick += DebugPickupToggle;
		debugPickupFreeze.SignalClick += DebugPickupFreeze;
		debugPickupTurbo.SignalClick += DebugPickupTurbo;
		debugPickupFill.SignalClick += DebugPickupFill;
		debugPickupMoney.SignalClick += DebugPickupMoney;

		// Converts the current speed to twentieths; truncation drops any part below a twentieth.
		speed = (int) ( WishTimer.speed * 20 );
		speedCurrent.text = WishTimer.speed.ToString();
		// Debug builds get the toggle for the debug panel and the live wish timer and longest wait
		// labels.
		if ( Debug.isDebugBuild )
		{
			//Add Show Debug Menu connection
			showDebugMenu.SignalClick += ToggleDebugMenu;
			showDebugAnchor.gameObject.SetActive ( true );
			wishTimerLabel.enabled = true;
			longestWaitLabel.enabled = true;
		}
		// A saved hide_ads of 1 turns ads off only in non-debug builds; the level check below can
		// still clear them in any build.
		if (PlayerPrefs.GetInt("hide_ads", 0) == 1 && !Debug.isDebugBuild) {
			mShowAds = false;
		}

		if (World.levelShorthand.StartsWith("urban-1")) {
			mShowAds = false;
		}
		
		// The interstitial is cached here so Finished_ContinueButtonClicked can check whether one
		// is ready.
		if (mShowAds) {
			chartBoostHandler.CacheInterstitial();
		}
		
		// Hidden until the level-over branch in Game_Update shows it.
		gameTimeIsUpGraphic.gameObject.SetActive(false);
		finishedGameEndSlotsController.Init();
		
		// Setting the state last enters the start popup after all buttons and flags above are set
		// up.
		currentState = State.Start;
	}

	/// <summary>
	/// Flips the debug panel and, when it opens, refreshes the pickup toggle's label from
	/// Town.spawnRandomPickups.
	/// </summary>
	private void ToggleDebugMenu()
	{
		Debug.Log("ToggleDebugMenu");
		debugAnchor.gameObject.SetActive(!debugAnchor.gameObject.activeSelf);
		if (debugAnchor.gameObject.activeSelf)
		{
			debugPickupToggle.GetComponentInChildren<UILabel>().text = "IS " + (Town.spawnRandomPickups ? "ON": "OFF");
		}
	}

	/// <summary>
	/// Debug spawns: single pickups go on a random road tile; the money button spawns one batch of
	/// money pickups.
	/// </summary>
	private void DebugPickupFreeze()
	{
		mTown.SpawnFreezePickup(mTown.GetRandomRoadTile());
	}
	private void DebugPickupTurbo()
	{
		mTown.SpawnTurboPickup(mTown.GetRandomRoadTile());
	}
	private void DebugPickupFill()
	{
		mTown.SpawnFillPickup(mTown.GetRandomRoadTile());
	}
	private void DebugPickupMoney()
	{
		mTown.SpawnMoneyPickups(1);
	}
	/// <summary>
	/// Flips random pickup spawning for every Town, since the flag is static, and relabels the
	/// button to match.
	/// </summary>
	private void DebugPickupToggle()
	{
		Town.spawnRandomPickups = !Town.spawnRandomPickups;
		debugPickupToggle.GetComponentInChildren<UILabel>().text = "IS " + (Town.spawnRandomPickups ? "ON": "OFF");
	}
	/// <summary>
	/// Drops the ice energy to 2 so the level-over check in Game_Update is close, then closes the
	/// panel.
	/// </summary>
	private void DebugAlmostFinish()
	{
		mTown.iceHeap.energy = 2;
		ToggleDebugMenu();
	}
	/// <summary>
	/// Skips play with a score and ice count of 10 each and enters Finished directly, bypassing the
	/// collection phase and end delay.
	/// </summary>
	private void DebugFinish()
	{
		mTown.score = 10;
		mTown.iceDelivered = 10;
		currentState = State.Finished;
		ToggleDebugMenu();
	}

	private void SpeedPlus()
	{
		SetSpeed(1);
	}
	private void SpeedMin()
	{
		SetSpeed(-1);
	}
	/// <summary>
	/// Example: speed 20 plus 1 is 21, giving WishTimer.speed 1.05, which is also written to the
	/// label.
	/// </summary>
	private void SetSpeed(int diff)
	{
		speed += diff;
		WishTimer.speed = speed / 20f;
		Debug.Log("Speed: " + WishTimer.speed);
		speedCurrent.text = WishTimer.speed.ToString();
	}



	//>>Start STATE

	private void Start_EnterState()
	{
		// The game is flagged paused while the start popup is up; Start_ExitState clears the flag.
		ICDMain.isPaused = true;

		// Tween
		Go.killAllTweensWithTarget ( startAnchor.transform );
		startAnchor.transform.localScale = Vector3.one * POPUP_BEGIN_SCALE;

		// With loading info on screen, the popup is moved down and given the light background.
		if (LoadingScreenController.instance.isDisplayingInfo)
		{
			startAnchor.relativeOffset = new Vector2(0, -0.238f);
			startPanelBackground.spriteName = "panel_background_light";
		}

		Tween scaleInTween = new Tween ( startAnchor.transform, POPUP_SPEED, mPopupTC );
		scaleInTween.setOnStartHandler ( StartTweenStart );

		// The chain waits 2.5 seconds (POPUP_SPEED times 5), shows the anchor through
		// StartTweenStart, then scales it from 0.3 to full size; the scale tween's start handler
		// calls StartTweenStart again.
		TweenChain chain = new TweenChain();
		chain.appendDelay( POPUP_SPEED * 5.0f ).setOnCompleteHandler ( StartTweenStart );
		chain.append ( scaleInTween );
		chain.play();

		ICDSoundPlayer.PlaySound(World.city.environment.environmentString());

	}

	private void Start_ExitState()
	{
		// Leaving Start hides the popup, clears the pause flag and restores a time scale of 1.
		startAnchor.gameObject.SetActive(false);
		ICDMain.isPaused = false;
		Time.timeScale = 1;
	}

	private void Start_StartClicked()
	{
		LoadingScreenController.instance.StartClicked();
		currentState = State.Game;
		ICDSoundPlayer.PlaySound("truck_start");
	}

	/// <summary>
	/// Tween callback that shows the start popup only if the state is still Start, so a start click
	/// during the 2.5 second delay leaves it hidden.
	/// </summary>
	private void StartTweenStart( AbstractTween tween )
	{
		if (currentState.Equals(State.Start))
		{
			startAnchor.gameObject.SetActive(true);
		}
	}

	//>>GAME STATE

	private void Game_EnterState()
	{
		// Shown only while in Game; Game_ExitState hides it again.
		gameAnchor.gameObject.SetActive(true);
	}


	/// <summary>
	/// Runs each frame in Game: mirrors the score, ends the level in two phases, and handles pause
	/// and debug keys.
	/// </summary>
	private void Game_Update()
	{
		scoreLabel.score = mTown.score;

		// The level is over when ice energy is used up and no house is busy.
		if ( mTown.iceHeap.energy <= 0 && House.busyHouses <= 0 )
		{
			// First phase: switch the town to collection and pop the time-is-up graphic; the town
			// leaves Normal here, so this branch runs once.
			if (mTown.state == Town.State.Normal)
			{
				mTown.SwitchToCollection();
				gameTimeIsUpGraphic.gameObject.SetActive(true);
				// The scale tween targets the graphic's current scale and the scale is then set to
				// one, so it tweens from one to its set size after 0.01 seconds; the alpha tween
				// fades it out after 1 second.
				Go.to(gameTimeIsUpGraphic.transform, 0.5f, new TweenConfig().scale(gameTimeIsUpGraphic.transform.localScale, false).setEaseType(EaseType.BackOut).setDelay(0.01f));
				Go.to(gameTimeIsUpGraphic, 0.5f, new TweenConfig().floatProp("alpha", 0f, false).setEaseType(EaseType.Linear).setDelay(1f));
				gameTimeIsUpGraphic.transform.localScale = Vector3.one;
			}
			else if (MoneyChest.outstandingLevelEndPickups <= 0 && Payment.outstandingPayments <= 0)
			{
				// Second phase: with no end-of-level money pickups or payments outstanding, frame
				// time adds up until it passes GAME_END_DELAY.
				mGameEndTimer += Time.deltaTime;

				if ( mGameEndTimer > GAME_END_DELAY )
				{
					currentState = State.Finished;
				}
			}
		}

		// Escape pauses, the same as the pause button.
		if ( Input.GetKeyDown ( KeyCode.Escape ) )
		{
			currentState = State.Pause;
		}

		// Debug builds show the wish timer and longest wait to one decimal and take time scale
		// keys: P toggles between 0 and 1, S between 0.1 and 1.
		if( Debug.isDebugBuild )
		{
			wishTimerLabel.text = ( (int) (mTown.wishTimer * 10f) / 10f ).ToString();
			wishTimerLabel.text = mTown.wishTimer.ToString("N1");
			longestWaitLabel.text = mTown.longestWait.ToString("N1");
			if ( Input.GetKeyDown ( KeyCode.P ) )
			{
				Time.timeScale = Time.timeScale == 1 ? 0 : 1;
			}
			if ( Input.GetKeyDown ( KeyCode.S ) )
			{
				Time.timeScale = Time.timeScale == 0.1f ? 1 : 0.1f;
			}
		}
	}

	private void Game_ExitState()
	{
		gameAnchor.gameObject.SetActive(false);
	}

	private void Game_PauseClicked()
	{
		currentState = State.Pause;
	}

	//>>PAUSE STATE

	private void Pause_EnterState()
	{
		// Shows the pause popup and flags the game paused; Pause_ExitState undoes both and
		// restores a time scale of 1.
		pauseAnchor.gameObject.SetActive(true);
		// Tween
		pauseAnchor.transform.localScale = Vector3.one * POPUP_BEGIN_SCALE;
		Go.to ( pauseAnchor.transform, POPUP_SPEED, new TweenConfig().scale ( Vector3.one, false ).setEaseType ( EaseType.BackOut ).setUpdateType ( UpdateType.TimeScaleIndependentUpdate ) );
		ICDMain.isPaused = true;
		// timeScale 0 stops physics, FixedUpdate and scaled tweens while paused. The popup tween
		// still runs because it is independent of the time scale.
		Time.timeScale = 0;
	}

	private void Pause_ExitState()
	{
		pauseAnchor.gameObject.SetActive(false);
		ICDMain.isPaused = false;
		Time.timeScale = 1;
	}
	private void Pause_ResumeClicked()
	{
		currentState = State.Game;
	}
	/// <summary>
	/// Resets the time scale from the 0 set on entering Pause before loading the menu.
	/// </summary>
	private void Pause_ExitClicked()
	{
		Time.timeScale = 1;
		LoadingScreenController.instance.Load("Menu");
	}



	//>>FINISHED STATE
	private void Finished_EnterState()
	{
		// Calculate Score and XP bonus
		int score = ( mTown.score / 50 ) * 50;
		// score above is the town score rounded down to a multiple of 50, for example 1234 gives
		// 1200, and only goes to analytics; both bonuses stay 0 without the matching upgrade.
		int scoreBonus = 0;
		int xpBonus = 0;

		// Coin boost
		if (Purchases.GetUpgrade(Purchases.Upgrades.CoinBoost).purchased)
		{
			// Coin boost adds 20 percent rounded down to tens: a score of 1234 gives 246.8,
			// truncated to 246, then 240. The label is blanked here and filled when
			// Finished_AddBonusScore runs.
			scoreBonus = (int) (mTown.score * 0.2f);
			scoreBonus = (scoreBonus / 10) * 10;
			finishedScoreBonusLabel.text = string.Empty;
		}
		else
		{
			// Without the upgrade the bonus label stays hidden on this screen.
			finishedScoreBonusLabel.enabled = false;
		}

		// XP Boost
		if (Purchases.GetUpgrade(Purchases.Upgrades.XPBoost).purchased)
		{
			// XP boost adds 20 percent of ice delivered, truncated: 37 ice gives 7.
			xpBonus = (int) (mTown.iceDelivered * 0.2f);
			finishedExperienceBonusLabel.text = string.Empty;
		}
		else
		{
			finishedExperienceBonusLabel.enabled = false;
		}

		// Slot count is score plus bonus in tens, rounded up to a multiple of 10: 1234 plus 240 is
		// 1474, 147 in tens, and the ceiling of 14.7 times 10 gives 150.
		int minimumScoreForSlotCalculation = mTown.score + scoreBonus;
		int correspondingSlots = minimumScoreForSlotCalculation / 10;

		correspondingSlots = (int) Math.Ceiling((double)(correspondingSlots)/10) * 10;
		finishedGameEndSlotsController.SetSlots(correspondingSlots);

		// Analytics get the raw score, the longest wait and the rounded score.
		Piwik.LogWindow("game/finish/" + World.city.environment.environmentString() + "-" + World.city.index + "/" + World.level,
		                new Piwik.CustomVariable(1, mTown.score.ToString() ),
		                new Piwik.CustomVariable(2, mTown.longestWait.ToString("N0") ),
		                new Piwik.CustomVariable(3, score.ToString() ));

		GA.API.Design.NewEvent("Game:Finish:" + World.city.environment.environmentString() + "-" + World.city.index + ":" + World.level);
		int newUpgrades = Purchases.GetNumberOfAvailableUpgrades();

		// The holder writes into the score label, the experience label for the ice count, and the
		// XP count label.
		mFinishValueHolder = new FinishValueHolder(finishedScoreLabel, finishedExperienceLabel, finishedExperienceProgressCountLabel);
		mFinishValueHolder.bonusScore = scoreBonus;
		mFinishValueHolder.bonusXp = xpBonus;

		// Score intro animation
		PopScore( FINISH_PART_DELAY );
		// Each part's tween ends at its set scale and the scale is then reset, so it grows from
		// the reset value once its delay is over: the icon from one, the buttons from 0.01.
		Go.to( finishedExperienceIcon, FINISH_PART_LENGTH, new TweenConfig().scale(finishedExperienceIcon.localScale, false).setEaseType(EaseType.BackOut).setDelay(FINISH_PART_DELAY * 2) );
		finishedExperienceIcon.localScale = Vector3.one;
		// Buttons intro animation
		Go.to( finishedContinueButton.transform, FINISH_PART_LENGTH, new TweenConfig().scale(finishedContinueButton.transform.localScale, false).setEaseType(EaseType.BackOut).setDelay(FINISH_PART_DELAY * 3.5f) );
		finishedContinueButton.transform.localScale = Vector3.one * 0.01f;
		Go.to( finishedCityButton.transform, FINISH_PART_LENGTH, new TweenConfig().scale(finishedCityButton.transform.localScale, false).setEaseType(EaseType.BackOut).setDelay(FINISH_PART_DELAY * 3.5f) );
		finishedCityButton.transform.localScale = Vector3.one * 0.01f;
		// Set label texts
		finishedNewUpgradesLabel.text = newUpgrades + " new upgrades!";
		finishedCityTitle.text = World.city.name;
		finishedAnchor.gameObject.SetActive(true);
		ICDMain.isPaused = true;
		ICDSoundPlayer.PlaySound("level_end");

		// Coins for the level are the raw score plus the coin bonus, for example 1234 plus 240 is
		// 1474.
		Purchases.AddMoney(mTown.score + scoreBonus);

		// Progress is read before and after adding ice and bonus XP; the after value decides the
		// new city and full-progress branches below.
		float oldXPProgress = CityInfo.GetCurrentXPProgress();
		CityInfo.AddXP( mTown.iceDelivered );
		CityInfo.AddXP( xpBonus );
		float xpProgress = CityInfo.GetCurrentXPProgress();

		// XP intro animation
		if (oldXPProgress >= 0)
		{
			finishedXPSlider.sliderValue = 0;
			Go.to(finishedXPSlider, FINISH_PART_LENGTH, new TweenConfig().floatProp("sliderValue", CityInfo.GetCurrentXPProgress(), false ).setEaseType(EaseType.CubicOut).setDelay( FINISH_PART_DELAY * 3 ));
			Go.to( mFinishValueHolder, FINISH_PART_LENGTH, new TweenConfig().intProp("xp", CityInfo.GetCurrentXP(), false).setDelay( FINISH_PART_DELAY * 3 ) );
			finishedExperienceProgressLabel.text = "/" + CityInfo.GetCurrentXPRequirement() + " XP";
		}

		// Score intro animation
		Go.to( mFinishValueHolder, FINISH_PART_LENGTH, new TweenConfig().intProp("ice", mTown.iceDelivered, false).setDelay( FINISH_PART_DELAY * 2 ) )
		.setOnCompleteHandler ( Finished_AddBonusExperience );
		// Posts CityInfo.score, read after the XP above was added.
		facebookref.PostScore(CityInfo.score);

		// New upgrades available
		if ( newUpgrades > 0 )
		{
			// The upgrades badge pops in at 2.0 seconds; the new city branch below can hide it
			// again.
			finishedNewUpgrades.SetActive(true);
			Go.to( finishedNewUpgrades.transform, FINISH_PART_LENGTH, new TweenConfig().scale(Vector3.one, false).setEaseType(EaseType.BackOut).setDelay(FINISH_PART_DELAY * 4) );
			finishedNewUpgrades.transform.localScale = Vector3.one * 0.01f;
		}
		else
		{
			finishedNewUpgrades.SetActive(false);
		}

		// Full progress with a new city available shows the city button and new city badge in
		// place of the upgrades badge and recolours continue to orange.
		if ( xpProgress >= 1 && CityInfo.NewCityAvailable() )
		{
			finishedCityButton.gameObject.SetActive(true);
			finishedNewCity.SetActive(true);
			finishedNewUpgrades.SetActive(false);
			Go.to( finishedNewCity.transform, FINISH_PART_LENGTH, new TweenConfig().scale(Vector3.one, false).setEaseType(EaseType.BackOut).setDelay( FINISH_PART_DELAY * 4) );
			finishedNewCity.transform.localScale = Vector3.one * 0.01f;
			UIImageButton button = finishedContinueButton.GetComponent<UIImageButton>();
			button.normalSprite = "btn_orange";
			button.hoverSprite = "btn_orange_pressed";
			button.pressedSprite = "btn_orange_pressed";
			// isEnabled is set off and on again after the sprite names change so the button
			// applies its new normal sprite.
			button.isEnabled = false;
			button.isEnabled = true;
		}
		else
		{
			finishedCityButton.gameObject.SetActive(false);
			// Without the city button, continue is moved to x 0 by subtracting its own x, keeping
			// y and z.
			finishedContinueButton.transform.localPosition += new Vector3( -finishedContinueButton.transform.localPosition.x, 0.0f, 0.0f );
			finishedNewCity.SetActive(false);
		}

		// Upgrades button
		if ( xpProgress >= 1 && !CityInfo.NewCityAvailable())
		{
			finishedExperienceProgressLabel.enabled = false;
			finishedExperienceProgressCountLabel.enabled = false;
			finishedXPSlider.gameObject.SetActive(false);
		}

		World.city.Played();

		// The HUD is hidden while the results are up; Finished_ExitState shows it again.
		HUD.SetActive(false);

		// Tween
		finishedAnchor.transform.localScale = Vector3.one * POPUP_BEGIN_SCALE;
		Go.to ( finishedAnchor.transform, POPUP_SPEED, mPopupTC );
	}

	/// <summary>
	/// Completion handler of the ice count tween, which runs to iceDelivered at 1.0 second. If an
	/// XP bonus remains, it shows it, fades its label after 1.5 seconds and counts ice on to
	/// iceDelivered plus bonus after 0.5 seconds; zeroing bonusXp makes any further call do
	/// nothing.
	/// </summary>
	private void Finished_AddBonusExperience( AbstractTween tween )
	{
		if ( mFinishValueHolder.bonusXp > 0 )
		{
			finishedExperienceBonusLabel.text = "+" + mFinishValueHolder.bonusXp + "\nbonus";
			Go.to( finishedExperienceBonusLabel, FINISH_PART_LENGTH, new TweenConfig().floatProp("alpha", 0f, false).setDelay(FINISH_PART_DELAY * 3) );
			Go.to( mFinishValueHolder, FINISH_PART_LENGTH, new TweenConfig().intProp("ice", mTown.iceDelivered + mFinishValueHolder.bonusXp, false).setDelay( FINISH_PART_DELAY ) );

			mFinishValueHolder.bonusXp = 0;
		}
	}

	/// <summary>
	/// Completion handler of every PopScore tween. The first time, it saves and shows the coin
	/// bonus and counts the score on to score plus bonus, so with 1234 and 240 the label goes 1234
	/// then 1474; bonusScore is then zeroed, so later score tweens end without a bonus step.
	/// </summary>
	private void Finished_AddBonusScore( AbstractTween tween )
	{
		if ( mFinishValueHolder.bonusScore > 0 )
		{
			mBonusScore = mFinishValueHolder.bonusScore;

			finishedScoreBonusLabel.text = "+" + mFinishValueHolder.bonusScore + "\nbonus";
			Go.to( finishedScoreBonusLabel, FINISH_PART_LENGTH, new TweenConfig().floatProp("alpha", 0f, false).setDelay(FINISH_PART_DELAY * 3) );
			Go.to( mFinishValueHolder, FINISH_PART_LENGTH, new TweenConfig().intProp("score", mTown.score + mFinishValueHolder.bonusScore, false).setDelay( FINISH_PART_DELAY ) );

			mFinishValueHolder.bonusScore = 0;
		}
	}

	/// <summary>
	/// Counts the score label to the town score, plus the saved bonus when addBonus is set, after
	/// delay seconds, and pops the score icon from one to its set scale.
	/// </summary>
	private void PopScore( float delay, bool addBonus = false )
	{
		int bonus = 0;
		if ( addBonus )
		{
			bonus = mBonusScore;
		}
		Go.to( mFinishValueHolder, FINISH_PART_LENGTH, new TweenConfig().intProp("score", mTown.score + bonus, false).setDelay( delay ) )
		.setOnCompleteHandler ( Finished_AddBonusScore );
		Go.to( finishedScoreIcon, FINISH_PART_LENGTH, new TweenConfig().scale(finishedScoreIcon.localScale, false).setEaseType(EaseType.BackOut).setDelay(delay) );
		finishedScoreIcon.localScale = Vector3.one;
	}

	private void Finished_ExitState()
	{
		finishedAnchor.gameObject.SetActive(false);
		HUD.SetActive(true);
	}
	/// <summary>
	/// Reloads the game scene.
	/// </summary>
	private void Finished_RestartButtonClicked()
	{
		LoadingScreenController.instance.Load("Game");
	}
	/// <summary>
	/// The interstitial is shown only when ads are on and one is cached; otherwise continue goes
	/// straight to the menu.
	/// </summary>
	private void Finished_ContinueButtonClicked()
	{
		if (mShowAds && chartBoostHandler.HasInterstitial())
		{
			currentState = State.Interstitial;
		}
		else {
			LoadingScreenController.instance.Load("Menu");
		}
	}
	/// <summary>
	/// Resets Environment.currentCity to 0 before loading the menu.
	/// </summary>
	private void Finished_CityButtonClicked()
	{
		Environment.currentCity = 0;
		LoadingScreenController.instance.Load("Menu");
	}
	#region finished money stuff
	/// <summary>
	/// Public click targets for the reward slots; the video, post and invite paths reach
	/// Finished_ShowMoneyPopup only through their callbacks, and only on success.
	/// </summary>
	public void Finished_WatchVideoButtonClicked()
	{
		adColonyHandler.PlayVideo(Finished_VideoFinished);
	}
	public void Finished_PostToFacebookClicked()
	{
		facebookInterface.PostToFacebook(Finished_FacebookPostFinished);
	}
	public void Finished_FacebookInviteClicked()
	{
		facebookInterface.InviteUI(Finished_FacebookInviteFinished);
	}
	public void Finished_FreeMoneyClicked()
	{
		Piwik.LogWindow("game/finish/slot/free_money");
		GA.API.Design.NewEvent("Game:Finish:Slot:FreeMoney");
		Finished_ShowMoneyPopup(finishedGameEndSlotsController.freeMoneyDefinition.GetAmount(), "Woohoo! {0} free extra coins for you!");
	}
	/// <summary>
	/// The store links set the static Menu target screen and store tab, then load the menu.
	/// </summary>
	public void Finished_GetCoinIAPClicked()
	{
		Piwik.LogWindow("game/finish/slot/get_coin_link");
		GA.API.Design.NewEvent("Game:Finish:Slot:GetCoinLink");
		Menu.gotoScreen = Menu.Screens.Store;
		Menu.gotoStoreTab = Purchases.SlotType.IAP;
		LoadingScreenController.instance.Load("Menu");
	}
	public void Finished_GetSkinsClicked()
	{
		Piwik.LogWindow("game/finish/slot/get_skin_link");
		GA.API.Design.NewEvent("Game:Finish:Slot:GetSkinLink");
		Menu.gotoScreen = Menu.Screens.Store;
		Menu.gotoStoreTab = Purchases.SlotType.Skins;
		LoadingScreenController.instance.Load("Menu");
	}
	public void Finished_GetCoinBoostClicked()
	{
		Piwik.LogWindow("game/finish/slot/get_coin_boost_link");
		GA.API.Design.NewEvent("Game:Finish:Slot:GetCoinBoostLink");
		Menu.gotoScreen = Menu.Screens.Store;
		Menu.gotoStoreTab = Purchases.SlotType.Special;
		LoadingScreenController.instance.Load("Menu");
	}
	/// <summary>
	/// Credits the pending reward to both the town score and money, then recounts the score label
	/// to score plus the saved bonus; a 100 coin reward on 1234 with bonus 240 counts to 1574. The
	/// pending amount is cleared afterwards.
	/// </summary>
	private void Finished_MoneyOkayClicked()
	{
		overlay.SetActive(false);
		finishedMoneyPopup.SetActive(false);
		mTown.score += finishedScoreForVideo;
		Purchases.AddMoney(finishedScoreForVideo);

		PopScore(0f, true);
		finishedScoreForVideo = 0;
	}
	// AdColony callbacks
	private void Finished_VideoFinished(bool adWasShown)
	{
		if(adWasShown) {
			Finished_ShowMoneyPopup(finishedGameEndSlotsController.videoDefinition.GetAmount(), "Woohoo! {0} free extra coins for you!");

			Piwik.LogWindow("game/finish/slot/video");
			GA.API.Design.NewEvent("Game:Finish:Slot:Video");
		}
	}

	// Facebook callback
	private void Finished_FacebookPostFinished(bool success) 
	{
		if (success) 
		{
			Finished_ShowMoneyPopup(finishedGameEndSlotsController.facebookShareDefinition.GetAmount(), "Posted to facebook! {0} free extra coins for you!");

			Piwik.LogWindow("game/finish/slot/facebook_post");
			GA.API.Design.NewEvent("Game:Finish:Slot:FacebookPost");
		} 
	}
	/// <summary>
	/// Pays out only when at least one person was invited; the count is joined into the text before
	/// the amount fills its {0} slot.
	/// </summary>
	private void Finished_FacebookInviteFinished(int numberOfPeopleInvited) 
	{
		if (numberOfPeopleInvited > 0)
		{
			Finished_ShowMoneyPopup(finishedGameEndSlotsController.facebookInviteDefinition.GetAmount(), numberOfPeopleInvited + " people invited! {0} free extra coins for you!");

			Piwik.LogWindow("game/finish/slot/facebook_invite");
			GA.API.Design.NewEvent("Game:Finish:Slot:FacebookInvite");
		}
	}


	/// <summary>
	/// Stores the amount until okay is clicked and fills it into the {0} slot of text; the popup
	/// grows from 0.3 over the dimming overlay.
	/// </summary>
	private void Finished_ShowMoneyPopup( int scoreForVideo, string text )
	{
		finishedScoreForVideo = scoreForVideo;

		finishedMoneyPopup.transform.localScale = Vector3.one * POPUP_BEGIN_SCALE;
		Go.to ( finishedMoneyPopup.transform, POPUP_SPEED, mPopupTC );

		overlay.SetActive(true);
		finishedMoneyPopup.SetActive(true);
		finishedMoneyTextLabel.text = String.Format(text, finishedScoreForVideo);
	}
	#endregion
	/// <summary>
	/// Shows the loading background behind the ad and subscribes to its dismissal before showing
	/// it, so the handler is in place when the ad closes.
	/// </summary>
	private void Interstitial_EnterState()
	{
		LoadingScreenController.instance.ShowBackground();
		chartBoostHandler.didDismiss += Interstitial_ChartBoostDismissed;
		chartBoostHandler.ShowInterstitial();
	}

	/// <summary>
	/// Escape first goes to the ad binding's back handling; if that returns true nothing else
	/// happens, otherwise the menu loads.
	/// </summary>
	private void Interstitial_Update()
	{
		if ( Input.GetKeyUp ( KeyCode.Escape ) )
		{
			if (Chartboost.CBBinding.onBackPressed()) {
				return;
			}

			LoadingScreenController.instance.Load("Menu");
		}
	}

	/// <summary>
	/// Unsubscribes itself before loading the menu, so a dismissal triggers the load only once.
	/// </summary>
	private void Interstitial_ChartBoostDismissed()
	{
		chartBoostHandler.didDismiss -= Interstitial_ChartBoostDismissed;
		LoadingScreenController.instance.Load("Menu");
	}

	/// <summary>
	/// Immediate-mode button in row index: 400 wide and 100 tall, centred horizontally, with its
	/// top at index times 100, so row 2 starts at y 200.
	/// </summary>
	private bool Button(int index, string text)
	{
		if (GUI.Button(new Rect(Screen.width / 2 - 200, index * BUTTON_HEIGHT, BUTTON_WIDTH, BUTTON_HEIGHT), text))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Counters that the tweens animate by property name; each setter writes the new value straight
	/// into its label.
	/// </summary>
	public class FinishValueHolder
	{
		public int bonusScore;
		public int bonusXp;

		private int mScore;
		private int mIce;
		private int mXp;

		private UILabel scoreLabel;
		private UILabel iceLabel;
		private UILabel xpLabel;

		/// <summary>
		/// Starts score and xp at 0 through their setters, so both labels read 0 before their
		/// tweens begin; bonusScore and bonusXp are set by the caller afterwards.
		/// </summary>
		public FinishValueHolder( UILabel scoreLabel, UILabel iceLabel, UILabel xpLabel )
		{
			this.scoreLabel = scoreLabel;
			this.iceLabel = iceLabel;
			this.xpLabel = xpLabel;
			score = 0;
			xp = 0;
		}

		public int score
		{
			get { return mScore; }
			set
			{
				mScore = value;
				scoreLabel.text = mScore.ToString();
			}
		}

		public int ice
		{
			get { return mIce; }
			set
			{
				mIce = value;
				iceLabel.text = mIce.ToString();
			}
		}

		public int xp
		{
			get { return mXp; }
			set
			{
				mXp = value;
				xpLabel.text = mXp.ToString();
			}
		}
	}
}
