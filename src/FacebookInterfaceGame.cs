/*
 * Drives the in-game Facebook flows: logging in, capturing a framed screenshot of the city result
 * and posting it, posting a score, and inviting friends. Each flow stores its caller's callback.
 * When a login is needed, the flow is recorded in status, so confirming the login popup reruns
 * PostToFacebook or InviteUI. PostToFacebook swaps to the screenshot UI and starts TakeScreenshot,
 * which fills the preview popup and then waits for ConfirmScreenshot or CancelScreenshot. Popups
 * and the overlay are shown and hidden by tweening their anchor offsets, and ToggleOverlay wraps
 * every dimmed state.
 */
using System;
using UnityEngine;
using System.Collections;

public class FacebookInterfaceGame : MonoBehaviour 
{
	public GameObject fbLoginButton;	
	public GameObject fbLogoutButton;

	// Popup UI
	public GameObject overlayGO;
	public LoadingLoop loadingBars;
	public GameObject popupGO;
	public GameObject screenshotPopupGO;
	public GameObject finalScreenGO;
	public GameObject screenshotUI;
	public UISprite screenshotTruck;
	public GameObject invitePopupGO;
	public GameObject mainUI;
	public UILabel cityTitle;
	public UILabel scoreLabel;
	public UILabel iceLabel;
	
	//screenshot screen
	private Texture2D screenshotTex;
	/// <summary>
	/// Callers' result callbacks. When one is set, the result goes to it and the overlay is hidden
	/// instead of a popup being shown.
	/// </summary>
	private Action<bool> facebookPostSignal;
	private Action<int> facebookInviteSignal;
	
	private int mNewScore;
	
	public string ApiQuery = string.Empty;
	
	//status of the current thang
	private string status = "start";

	void Start ()
	{
		FacebookController.Init();
	}
	
	//fb login callback
	private void LoginCallback(FBResult result)
	{
		// Any error shows the retry popup. A result with no error while still logged out only
		// removes the overlay.
		if (result.Error != null)
		{
			PopUp("Something went wrong, did you enter the correct password?");
		}
		else
		{
			if (FB.IsLoggedIn)
			{
				// status still names the flow that asked for the login, so confirming this popup
				// through ConfirmPopup resumes that flow.
				PopUp("You have logged in successfully!");
				setButtonStatus(true);
			}
			else
			{
				ToggleOverlay(false);
			}
		}
	}
	
	//starting task
	public void PostToFacebook(Action<bool> signal)
	{
		// The signal is kept so ConfirmPopup can rerun this method with it after a login.
		facebookPostSignal = signal;
		status = "postingScreenshot";
		
		ToggleOverlay(true);
		
		if (FB.IsLoggedIn)
		{		
			//set the labels
			cityTitle.text = World.city.name;
			scoreLabel.text = World.instance.town.score.ToString();
			iceLabel.text = World.instance.town.iceDelivered.ToString();
			
			// Skin index 0 gives the sprite name skin_1.
			string screenshotTruckSprite = "skin_" + (Purchases.getSkinIndex()+1);
			screenshotTruck.spriteName = screenshotTruckSprite;
			screenshotTruck.MakePixelPerfect();
			
			// ToggleOverlay(true) has just started tweens on the overlay, but the overlay is
			// deactivated here along with mainUI, so the captured frame holds only the screenshot
			// UI; TakeScreenshot turns them back on.
			overlayGO.active = false;
			finalScreenGO.active = false;
			screenshotUI.active = true;
			mainUI.active = false;
			StartCoroutine(TakeScreenshot());
		}
		else
		{
			//login to our little app
			Debug.Log("FaceBook: Login");
			// This branch only logs in; the screenshot starts once the success popup is confirmed.
			FacebookController.Login(LoginCallback);
		}
	}
	
	//this will take the screenshot, first shows the final screen
	IEnumerator TakeScreenshot() 
	{
		Debug.Log("Facebook: Post screenshot");
		// Waiting for the end of the frame lets ReadPixels read the frame in which the screenshot
		// UI has been drawn.
		yield return new WaitForEndOfFrame();
		// The texture is captured only once per component, and later posts reuse that first
		// capture.
		if (!screenshotTex)
		{
			UIRoot root = NGUITools.FindInParents<UIRoot>(screenshotPopupGO);
			// Converts NGUI units to screen pixels. With activeHeight 1280 on a 640-pixel-high
			// screen the ratio is 2, so the 650 by 850 unit area becomes a 325 by 425 pixel
			// rectangle centred on the screen.
			float nguiRatio = (float)root.activeHeight / (float)Screen.height;
			
			int width = (int)Mathf.Round( 650 / nguiRatio );
			int height = (int)Mathf.Round( 850 / nguiRatio );
			
			screenshotTex = new Texture2D(width, height, TextureFormat.RGB24, false);
			screenshotTex.ReadPixels( new Rect( (Screen.width - width)/2, (Screen.height - height)/2, width, height ), 0, 0);
		
			screenshotTex.Apply();
		}
				
		screenshotUI.active = false;
		mainUI.active = true;
		overlayGO.active = true;
			
		Transform screen = screenshotPopupGO.transform.Find("Screen");
		screen.GetComponent<UITexture>().mainTexture = screenshotTex;
		float popupWidth = screenshotPopupGO.transform.Find("Background").transform.localScale.x;
		float popupHeight = screenshotPopupGO.transform.Find("Background").transform.localScale.y;
		// MakePixelPerfect sets the scale to the texture size, so ratio below is the capture's
		// width divided by its height.
		screen.GetComponent<UITexture>().MakePixelPerfect();
		
		float ratio = screen.localScale.x / screen.localScale.y;
		
		// fit screenshot in popup
		// 35px margin x
		// 200px margin y
		if ((popupHeight-400) * ratio > popupWidth - 70) {
			screen.localScale = new Vector3(popupWidth-70, (popupWidth-70) / ratio, 1f);
		}
		else
		{
			screen.localScale = new Vector3((popupHeight-400) * ratio, popupHeight-400, 1f);
		}
		
		// Slides the preview popup to offset zero, its shown position. Setting status to idle
		// makes a later popup confirm take the default path.
		Go.to(screenshotPopupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  0f)).setEaseType(EaseType.BackOut));
		status = "idle";
		StopCoroutine("TakeScreenshot");
	}
	
	//screenshot confirmed to be shared
	public void ConfirmScreenshot()
	{
		Debug.Log("ConfirmScreenshot");
		//take the texturee
		byte[] screenshot = screenshotTex.EncodeToPNG();
		FacebookController.PostToFacebook(screenshot, PostCallback);
		// CancelScreenshot hides the popup and the overlay; the loading bars then stay up until
		// PostCallback.
		CancelScreenshot();
		
		Go.to(screenshotPopupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut));
		screenshotUI.active = false;
		mainUI.active = true;
		finalScreenGO.active = true;

		status = "waitingForScreenshot";
		loadingBars.ToggleLoading(true);
	}

	//Callback after posting screenshot on user's wall
	public void PostCallback(FBResult result)
	{
		loadingBars.ToggleLoading(false);
				
		// An empty error string counts as success here.
		if (!string.IsNullOrEmpty(result.Error))
		{
			if (facebookPostSignal != null)
			{
				ToggleOverlay(false);
				facebookPostSignal(false);
			}
			else
			{
				PopUp("An error occured while posting to Facebook!");
			}
		}
		else
		{
			if (!ApiQuery.Contains("/picture"))
			{
				if (facebookPostSignal != null)
				{
					ToggleOverlay(false);
					facebookPostSignal(true);
				}
				else
				{
					PopUp("Screenshot posted to Facebook!");
				}
			}
			else
			{
				if (facebookPostSignal != null)
				{
					ToggleOverlay(false);
					facebookPostSignal(true);
				}
				else
				{
					PopUp("Screenshot posted to Facebook!");
				}
			}
		}
	}

	//screenshot canceled
	public void CancelScreenshot() 
	{
	
		Go.to(screenshotPopupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut));
		ToggleOverlay(false);
		screenshotUI.active = false;
		mainUI.active = true;
		finalScreenGO.active = true;
	}
		
	//post a score to facebook
	public void PostScore(int score)
	{
		// The score is recorded even when logged out, but it is only sent while logged in.
		mNewScore = score;
		
		if (FB.IsLoggedIn)
		{
			Debug.Log("posting xp to facebook: " + score);
			FacebookController.UpdateScore(score);
		}
		else
		{
			Debug.Log("user not logged in, cannot post score to facebook");
		}
	}


	#region Helper Functions

	//change between loggedin & loggedout button
	private void setButtonStatus(bool loggedIn) 
	{
		// If no login button is assigned, neither button is toggled.
		if (!fbLoginButton) 
		{
			return;
		}
		
		fbLoginButton.active = !loggedIn;
		fbLogoutButton.active = loggedIn;
	}
	
	//do a popup
	private void PopUp(string message)
	{
		ToggleOverlay(true);
		popupGO.transform.Find("Label").GetComponent<UILabel>().text = message;
		Go.to(popupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  0f)).setEaseType(EaseType.BackOut));
	}
	
	//confirm popup
	public void ConfirmPopup()
	{
		if (status == "postingScreenshot")
		{
			// Waits for the popup to slide out before resuming the flow, so the next popup or
			// dialog does not overlap it.
			Go.to(popupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut).onComplete(c => {
				PostToFacebook(facebookPostSignal);
			}));
		}
		else if (status == "Invite Friends")
		{
			Go.to(popupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut).onComplete(c => {
				InviteUI(facebookInviteSignal);
			}));
		}
		else
		{
			Go.to(popupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut));
			ToggleOverlay(false);
		}
	}

	//Toggle facebook invite dialog
	public void InviteUI(Action<int> signal)
	{
		facebookInviteSignal = signal;
		Debug.Log("inviting friends");
		ToggleOverlay(true);
		
		if (FB.IsLoggedIn)
		{
			FacebookController.Invite(AppRequestCallback);
		}
		else
		{
			status = "Invite Friends";
			// Logs in directly, asking for the email and publish_actions permissions; the invite
			// dialog opens only after the success popup is confirmed.
			FB.Login("email,publish_actions", LoginCallback);
		}
	}
	
	//confirm facebook invite
	public void ConfirmInvitePopup(int amount)
	{
		// Closes the reward popup shown by AppRequestCallback.
		Go.to(invitePopupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut));
		ToggleOverlay(false);
	}

	//facebook callback
	void AppRequestCallback(FBResult result)
	{
		if (result != null)
		{
			// The invite count is read from FacebookController, not from result.
			int amount = FacebookController.invitedPeople;
			
			if (facebookInviteSignal != null)
			{
				ToggleOverlay(false);
				facebookInviteSignal(amount);
			}
			else
			{
				// The reward is 250 coins per invite, so 3 invites show 750 coins and pass 750 as
				// the button's argument.
				if (amount > 0)
				{
					//toggle on the overlay
					ToggleOverlay(true);
					invitePopupGO.transform.Find("Label").GetComponent<UILabel>().text = "You have invited " + amount + " friends to play Ice Cream Nomsters!";
					invitePopupGO.transform.Find("Label2").GetComponent<UILabel>().text = "And thus earned " + (amount*250) + " coins!";
					invitePopupGO.transform.GetComponentInChildren<UIButtonMessageArg>().arg = amount * 250;
					Go.to(invitePopupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  0f)).setEaseType(EaseType.BackOut));
				}
			}
		}
		else
		{
			if (facebookInviteSignal != null)
			{
				ToggleOverlay(false);
				facebookInviteSignal(0);
			}
			else
			{
				PopUp("Something went wrong with inviting your friends.");
			}
		}

		// Runs on the paths that show no popup above, so a popup keeps its overlay.
		if (facebookInviteSignal != null || (result != null && FacebookController.invitedPeople <= 0))
		{
			ToggleOverlay(false);
		}
		// Clearing status makes the next ConfirmPopup take its default close path.
		status = "none";
	}
	
	//toggle the overlay of the whole thang
	public void ToggleOverlay(bool state)
	{
		// On: fades to half alpha and snaps the anchor offset to zero. Off: a chain fades to zero
		// first and only then moves the overlay to offset 1.5, so it fades out in place.
		if (state)
		{
			Go.to(overlayGO.GetComponent<UISprite>(), 0.3f, new TweenConfig().floatProp("alpha", 0.5f));
			Go.to(overlayGO.GetComponent<UIAnchor>(), 0.01f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  0f)).setEaseType(EaseType.BackOut));
		}
		else
		{
			TweenChain chain = new TweenChain();
			chain.append(new Tween(overlayGO.GetComponent<UISprite>(), 0.3f, new TweenConfig().floatProp("alpha", 0f)));
			chain.append(new Tween(overlayGO.GetComponent<UIAnchor>(), 0.01f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1.5f)).setEaseType(EaseType.BackOut)));
			chain.play();
		}
	}
	#endregion
}
