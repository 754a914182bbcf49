/*
 * Runs the main-menu Facebook UI: the login and logout buttons, a first-run login prompt and a
 * friends' highscore list. Start waits for FacebookController to finish initializing when needed,
 * then OnInitComplete sets the buttons and shows the first-run prompt once. The status string
 * links the flows: after a login started from the first-run prompt or the highscore panel,
 * confirming the success popup closes the prompt or loads the scores. HighscoresCallback rebuilds
 * the list rows from the returned JSON and starts one GetAvatar download per row.
 */
using UnityEngine;
using System.Collections;

public class FacebookInterfaceMenu : MonoBehaviour 
{		
	public GameObject fbLoginButton;	
	public GameObject fbLogoutButton;
	
	// Popup UI
	public GameObject overlayGO;
	public GameObject popupGO;
	public GameObject invitePopupGO;
	public GameObject firstLoginGO;
	
	// Highscores
	public GameObject listParent;
	public BoxCollider listB;
	public UIPanel scorePanel;
	public GameObject highscorePanel;
	public GameObject highscoreLoginButton;
	public Menu menuref;
	public GameObject highscoreEntreePF;
	
	// HS list slots
	HighscoreEntree[] spawnedEntrees;
	//used to wait untill all avatars are loaded
	int mAvatarCounter = 0;
	
	//status of the current thang
	private string status = "start";
	
	//to test avatars
	private const int TEST_FACEBOOK_REPEATS = 6; // fake amount to test a long scrolling list
	
	void Start () 
	{
		Debug.Log(">>FacebookInterfaceMenu Start Called");
		FacebookController.Init();
		// If initialization has already finished, the buttons are set now; otherwise
		// OnInitComplete sets them.
		if (FacebookController.isInit)
		{
			setButtonStatus(FB.IsLoggedIn);
			Debug.Log(">>FB init done.");
		}
		else
		{
			// Set Listener
			FacebookController.SetInitCallback(OnInitComplete);
			Debug.Log(">>FB init not done, made listener");
		}
	}

	// Init callback
	private void OnInitComplete(FBResult result)
	{
		Debug.Log(">>FacebookInterfaceMenu OnInitComplete");
		setButtonStatus(FB.IsLoggedIn);
		
		//Show first login popup
		if(!PlayerPrefs.HasKey("Firstrun"))
		{
			// The Firstrun key is written before the prompt is shown, so the prompt appears only
			// on the first init ever, across sessions.
			PlayerPrefs.SetInt("Firstrun", 1);
			ToggleOverlay(true);
			status = "firstLogin";
			Go.to(firstLoginGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  0f)).setEaseType(EaseType.BackOut));
		}
		
	}

	
	// Login
	private void CallFBLogin() 
	{
		Debug.Log("FaceBook: Login");
		ToggleOverlay(true);
		FacebookController.Login(LoginCallback);
	}
	
	/// fb login callback
	private void LoginCallback(FBResult result)
	{
		if (result.Error != null)
		{
			PopUp("Something went wrong, did you enter the correct password?");
		}
		else
		{
			if (FB.IsLoggedIn)
			{
				if(status == "firstLogin")
				{
					// A login started from the first-run prompt slides that prompt away before the
					// success popup appears.
					Go.to(firstLoginGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut));
				}
				PopUp("You have logged in successfully!");
				setButtonStatus(true);
			}
			else
			{
				// In the first-run and highscore flows the overlay stays, because their panel is
				// still open.
				if (status != "firstLogin" && status != "highscoreLogin")
				{
					ToggleOverlay(false);
				}
			}
		}
	}
	
	// Log out
	private void CallFBLogout() 
	{
		Debug.Log("FaceBook: Logout");
		FB.Logout();
		setButtonStatus(false);
	}	
	
	//change between loggedin & loggedout button
	private void setButtonStatus(bool loggedIn) 
	{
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
		Go.to(popupGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut));
		
		if (status == "firstLogin")
		{
			CancelLoginInvite();
		}
		else if (status == "highscoreLogin")
		{
			// After a login started from the highscore panel, confirming the success popup loads
			// the scores.
			ScoresInit();
		}
		else
		{
			ToggleOverlay(false);
		}
	}

	// Cancel Login Invite
	public void CancelLoginInvite ()
	{
		status = "idle";
		Go.to(firstLoginGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut));
		ToggleOverlay(false);
	}
	
	// Show Highscore
	public void ShowHighscore() 
	{	
		ToggleOverlay(true);
		
		if (FB.IsLoggedIn)
		{
			ScoresInit();
		}
		else
		{
			status = "highscoreLogin";
			// The panel opens with a login button instead of scores, and status makes the later
			// popup confirm call ScoresInit.
			highscoreLoginButton.SetActive(true);
		}
		
		Go.to(highscorePanel.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  0f)).setEaseType(EaseType.BackOut));
	}
	
	// Init
	public void ScoresInit()
	{
		highscoreLoginButton.SetActive(false);
		FacebookController.GetHighscores(HighscoresCallback);
	}
	
	// Highscores callback
	public void HighscoresCallback(FBResult result) 
	{
		Debug.Log(result);
		// The counter is reset so the avatar completion check counts only this refresh.
		mAvatarCounter = 0;
		
		if (result != null && result.Text != null && result.Text != string.Empty)
		{
			SimpleJSON.JSONNode jsonObject  = SimpleJSON.JSON.Parse(result.Text);
			
			int full_count = jsonObject["data"].Count;
			
			if (spawnedEntrees != null)
			{
				for (int i = 0; i < spawnedEntrees.Length; i++)
				{
					// Old rows are destroyed before the array is replaced.
					Destroy(spawnedEntrees[i].gameObject);	
				}	
			}
			int repeats = 1;
			
			// repeat for testing scrolling list with create fake playerdata
			if ((Debug.isDebugBuild) && (TEST_FACEBOOK_REPEATS != -1))
			{
				// In debug builds the data is repeated TEST_FACEBOOK_REPEATS times. With 4 entries
				// that gives 24 rows, row i showing entry i % 4 with rank i + 1.
				repeats = TEST_FACEBOOK_REPEATS;
			}
			
			spawnedEntrees = new HighscoreEntree[full_count * repeats];
				
			for (int i = 0; i < full_count*repeats; i++)
			{
				int loopNumber = i%full_count;
				
				GameObject inst = (GameObject)Instantiate(highscoreEntreePF, transform.position, transform.rotation);
				inst.transform.parent = listParent.transform;
				// Rows step 140 units down. With 4 entries, row 0 sits at y 560 and row 5 at y
				// -140.
				inst.transform.localPosition = new Vector3(11, (full_count - i) * 140, -2);
				inst.transform.localScale = Vector3.one;
				
				spawnedEntrees[i] = inst.GetComponent<HighscoreEntree>();  
				// ToString leaves the JSON quotes on string values, so they are stripped.
				spawnedEntrees[i].Init(i+1, jsonObject["data"][loopNumber]["user"]["name"].ToString().Replace("\"", string.Empty), jsonObject["data"][loopNumber]["score"].ToString().Replace("\"", string.Empty));
				StartCoroutine(GetAvatar(jsonObject["data"][loopNumber]["user"]["id"], i));
			}
		}
		else
		{
			Debug.Log("crap, result is null");
		}
		
		// Runs even when no data arrived. It refits the scroll panel and sizes the listB collider
		// to the panel's content bounds.
		scorePanel.GetComponent<UIPanel>().ConstrainTargetToBounds(listB.transform, true);
		scorePanel.GetComponent<UIDraggablePanel>().ResetPosition();
		listB.size = scorePanel.GetComponent<UIDraggablePanel>().bounds.extents * 2;
		listB.center = scorePanel.GetComponent<UIDraggablePanel>().bounds.center - listB.transform.localPosition;
	}
	
	//get avatar from fb for higscore
	IEnumerator GetAvatar (string userid, int i)
	{			
		// The rows this download belongs to; a refresh replaces them while it runs.
		HighscoreEntree[] entrees = spawnedEntrees;
		WWW url = new WWW("https://graph.facebook.com/" + userid + "/picture?width=100&height=100");
		Texture2D avatar = new Texture2D(64, 64, TextureFormat.DXT1, false);
		
		yield return url;
		if (entrees != spawnedEntrees)
		{
			yield break;
		}
		// check for errors
		if (url.error == null)
		{
			url.LoadImageIntoTexture(avatar);
			Debug.Log("got avatar " + i);
			// mAvatarCounter counts only successful downloads, so SetAvatars runs only once every
			// row's avatar has loaded.
			mAvatarCounter++;
			spawnedEntrees[i].SetTexture(avatar);
		}
		else
		{
			Debug.LogError(url.text);
		}
		
		//used to do stuff later
		if (mAvatarCounter == spawnedEntrees.Length)
		{
			SetAvatars();
		}
		
	}
	
	//using the loaded textures for higscore
	private void SetAvatars ()
	{
		Debug.Log("set avatars");
	}
	
	// Hide Scores
	public void HideScores ()
	{
		// Ends the highscore flow, so a later login's popup no longer loads the scores.
		status = "idle";
		ToggleOverlay(false);
		Go.to(highscorePanel.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f)).setEaseType(EaseType.BackOut));
	}
	
	//toggle the overlay of the whole thang
	public void ToggleOverlay(bool state)
	{
		// On: fades to half alpha and snaps the anchor offset to zero. Off: fades out first, then
		// moves the overlay to offset 1.5.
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
	
}
