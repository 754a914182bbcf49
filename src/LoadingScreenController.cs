/*
 * Runs a persistent loading overlay as a state machine: Load picks an optional tutorial screen and
 * enters Start, whose circle tween completes into Loading. Loading_EnterState calls
 * Application.LoadLevel and clears isLoadingDone, and Loading_FixedUpdate waits for it to turn
 * true, which this class never does itself. LoadingDone passes straight to End, whose closing
 * tween hides the overlay through EndComplete. If a tutorial screen is up, the overlay stays on
 * the Hidden state until StartClicked. The single instance survives scene loads, so fields such as
 * callback and isDisplayingInfo carry over from one load to the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoadingScreenController : StateMachineBehaviourGUI {
	public static float ANIMATION_TIME = 0.3f;

	public enum State {
		Hidden,
		Start,
		Loading,
		LoadingDone,
		End,
	}

	private class InfoScreen {
		public string image;
		public GameObject go;
		public string text;

		public InfoScreen(GameObject go, string image, string text) {
			this.image = image;
			this.go = go;
			this.text = text;
		}
	}

	public static LoadingScreenController instance;
	
	public bool isLoadingVisible;
	public Camera cam;
	public UICamera uiCamera;
	public UISprite ice;
	public UILabel loading;
	public GameObject loadingParent;
	public UISprite infoBackground;
	public UILabel infoText;
	public UISprite infoImage;
	public Transform innerCircle, outerCircle;

	public GameObject meltmeter;
	public GameObject party;
	public GameObject resetPath;
	public GameObject extendPath;
	public GameObject pickups;
	public GameObject teleporter, teleporter2;

	private GameObject[] infoGameObjects;
	private TweenConfig mInnerCircleStartTC, mOuterCircleStartTC, mInnerCircleEndTC, mOuterCircleEndTC;
	
	public bool isDisplayingInfo = false;
	public Action callback;
	/// <summary>
	/// Tutorial screens keyed by the level shorthand that Load reads from World, not by the scene
	/// name passed to Load.
	/// </summary>
	private Dictionary<string, InfoScreen> mScreens;

	/// <summary>
	/// Starts true so the first Loading_FixedUpdate check does not block before any load has
	/// happened.
	/// </summary>
	public bool isLoadingDone = true;
	private string levelToLoad = string.Empty;

	protected override void OnAwake() {
		// A second copy, such as one from reloading the scene that holds the first, destroys
		// itself so instance keeps pointing at the survivor.
		if(instance != null) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		instance = this;

		mScreens = new Dictionary<string, InfoScreen>();
		mScreens.Add("urban-1-2", new InfoScreen(meltmeter, string.Empty, "The [cf2760]melt meter[ffffff] indicates how much time you have left before your ice cream melts."));
		mScreens.Add("urban-1-3", new InfoScreen(pickups, string.Empty, "Aquired [cf2760]power up items[ffffff] are placed in your [cf2760]inventory[ffffff] in the bottom left corner of the screen.\n\n[cf2760]Tap[ffffff] them to activate!"));
		mScreens.Add("urban-2-1", new InfoScreen(party, string.Empty, "\n\nIf there is a [cf2760]party[ffffff], deliver as much [cf2760]ice cream[ffffff] as you can before the [cf2760]timer[ffffff] runs out."));
		mScreens.Add("urban-2-2", new InfoScreen(resetPath, string.Empty, "Reset the [cf2760]route[ffffff] by dragging from the truck."));
		mScreens.Add("urban-3-1", new InfoScreen(extendPath, string.Empty, "You can extend a [cf2760]route[ffffff] by dragging the [cf2760]white dot[ffffff] at the end of a path."));
		mScreens.Add("forest-3-1", new InfoScreen(teleporter, string.Empty, "It's a [cf2760]Teleporter[ffffff]!\n... You know what it does."));
		mScreens.Add("forest-3-2", new InfoScreen(teleporter2, string.Empty, "The [cf2760]Teleporter[ffffff] only activates when a path of a truck ends there. You can just drive over it without teleporting"));

		// Every tutorial object, so ShowInfo and DontShowInfo can switch all of them off except
		// the one in use.
		infoGameObjects = new GameObject[]{meltmeter, party, resetPath, extendPath, pickups, teleporter, teleporter2};

		// The inner circle opens 0.05s late, so its completion handler, set in Start_EnterState,
		// fires after both circles finish.
		mInnerCircleStartTC = new TweenConfig().vector3Prop("localScale", Vector3.one, false);
		mInnerCircleStartTC.easeType = EaseType.CubicOut;
		mInnerCircleStartTC.setDelay(0.05f);
		mOuterCircleStartTC = new TweenConfig().vector3Prop("localScale", Vector3.one, false);
		mOuterCircleStartTC.easeType = EaseType.CubicOut;
		mInnerCircleEndTC = new TweenConfig().vector3Prop("localScale", Vector3.zero, false);
		mInnerCircleEndTC.easeType = EaseType.CubicOut;
		// Only this closing tween ignores time scale; the outer circle carries the delay, so its
		// handler is the one that fires last on closing.
		mInnerCircleEndTC.setUpdateType(UpdateType.TimeScaleIndependentUpdate);
		mOuterCircleEndTC = new TweenConfig().vector3Prop("localScale", Vector3.zero, false);
		mOuterCircleEndTC.easeType = EaseType.CubicOut;
		mOuterCircleEndTC.setDelay(0.05f);

		gameObject.SetActive(true);
		cam.enabled = false;
	}

	public void Load(string level, bool loadInfo) {
		// Runs any pending callback once before the next load starts and clears it, so it cannot
		// fire twice.
		if(callback != null) {
			callback();
			callback = null;
		}

		string shorthand = World.levelShorthand;
		// Example: with World.levelShorthand "urban-2-1" and loadInfo true, the party screen is
		// shown; any key not in the table uses the plain layout.
		if(loadInfo && mScreens.ContainsKey(shorthand)) {
			ShowInfo(mScreens[World.levelShorthand]);
		} else {
			DontShowInfo();
		}
		currentState = State.Start;
		levelToLoad = level;
	}

	public void Load(string level) {
		Load(level, false);
	}

	public void LoadWithInfo(string level) {
		Load(level, true);
	}

	public void StartClicked() {
		// Clicks only do anything while a tutorial screen is up, which is the one case in which
		// EndComplete leaves the overlay showing.
		if(isDisplayingInfo) {
			currentState = State.Hidden;
		}
	}

	public void ShowBackground() {
		loadingParent.SetActive(true);
		cam.enabled = true;
		ice.enabled = false;
		loading.enabled = false;
	}

	private void ShowInfo(InfoScreen screen) {
		infoBackground.enabled = true;
		infoText.enabled = true;
		infoImage.enabled = true;

		ice.enabled = false;

		infoText.text = screen.text;
		// The shared sprite is used only when the screen has no GameObject; otherwise the matching
		// object from infoGameObjects is shown instead.
		if(screen.go == null) {
			infoImage.spriteName = screen.image;
			infoImage.MakePixelPerfect();
		}else{
			infoImage.enabled = false;
		}

		// Moves the loading label down and the ice up to make room for the text; DontShowInfo puts
		// them back.
		loading.transform.localPosition = new Vector3(0, -227, -10);
		ice.transform.localPosition = new Vector3(0, 275, -10);
		for(int i=0; i<infoGameObjects.Length; ++i) {
			if(screen.go != null && infoGameObjects[i] == screen.go) {
				screen.go.SetActive(true);
			} else {
				infoGameObjects[i].SetActive(false);		
			}
		}
		isDisplayingInfo = true;
	}

	private void DontShowInfo() {
		infoBackground.enabled = false;
		infoText.enabled = false;
		infoImage.enabled = false;

		ice.enabled = true;
		for(int i=0; i<infoGameObjects.Length; ++i) {
			infoGameObjects[i].SetActive(false);
		}
		loading.transform.localPosition = new Vector3(0, -148, -10);
		ice.transform.localPosition = new Vector3(0, 0, -10);
		isDisplayingInfo = false;
	}

	private void HideInfo() {
		infoBackground.enabled = false;
		infoText.enabled = false;
		infoImage.enabled = false;
		isDisplayingInfo = false;
	}

	private void Hidden_EnterState() {
		cam.enabled = false;
		uiCamera.enabled = false;
	}

	private void Start_EnterState() {
		isLoadingVisible = true;
		loadingParent.SetActive(true);
		cam.enabled = true;
		uiCamera.enabled = true;
		loading.enabled = true;

		// Both circles start at zero so the tween always grows them from nothing to full size over
		// 0.15s.
		innerCircle.localScale = Vector3.zero;
		outerCircle.localScale = Vector3.zero;

		Go.to(innerCircle, 0.15f, mInnerCircleStartTC).setOnCompleteHandler(StartComplete);
		Go.to(outerCircle, 0.15f, mOuterCircleStartTC);
	}

	private void StartComplete(AbstractTween tween) {
		currentState = State.Loading;
	}

	private void Loading_EnterState() {
		isLoadingDone = false;

		// An empty name skips the scene load, but the state still waits for isLoadingDone.
		if(levelToLoad != string.Empty){
			Application.LoadLevel(levelToLoad);
		}
	}

	private void Loading_FixedUpdate() {
		if(isLoadingDone){
			currentState = State.LoadingDone;
		}
	}

	private void Loading_ExitState() {
		// Clearing the name stops a later entry into Loading from loading the same level again.
		levelToLoad = string.Empty;
	}

	private void LoadingDone_EnterState() {
		currentState = State.End;
	}

	private void LoadingDone_ExitState() {

	}

	private void End_EnterState() {
		// The outer circle's 0.05s delay makes it finish last, so it carries the completion
		// handler.
		Go.to(innerCircle, 0.15f, mInnerCircleEndTC);
		Go.to(outerCircle, 0.15f, mOuterCircleEndTC).setOnCompleteHandler(EndComplete);
	}

	private void End_Update() {

	}

	private void End_ExitState() {
		isLoadingVisible = false;
		loadingParent.SetActive(false);
	}

	private void EndComplete(AbstractTween tween) {
		loadingParent.SetActive(false);
		// With a tutorial screen up, the state stays at End until StartClicked sets Hidden.
		if(!isDisplayingInfo){
			currentState = State.Hidden;
		}
	}
}
