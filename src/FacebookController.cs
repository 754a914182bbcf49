/*
 * Wraps the Facebook SDK's FB calls for init, login, photo posting, invites and score requests.
 * Most requests store the caller's delegate in a static field and give the SDK a private handler.
 * That handler logs or records the outcome, then forwards the result to the stored delegate. Each
 * slot holds one delegate, so a second request before the first returns replaces the earlier
 * callback; Invite and PostToFacebook share one slot. The init callback runs only if
 * SetInitCallback was called before initialization finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class FacebookController {

    public static bool isInit;
    
    static string status = "start";
    static string lastResponse = string.Empty;

    static Facebook.FacebookDelegate mInitCallback;

    static Facebook.FacebookDelegate mLogInCallback;

    static Facebook.FacebookDelegate mPostCallback;

    static Facebook.FacebookDelegate mHighscoresCallback;
    static Facebook.FacebookDelegate mScoreCallback;

	public static string ApiQuery = string.Empty;

    public static int invitedPeople;

	public static void Init()
	{
        // isInit is set only when OnInitComplete runs, so two calls made before then both reach
        // FB.Init.
        if (!isInit)
        {
            CallFBInit();
            Debug.Log(">>facebook init called");
        }
        else
        {
            Debug.Log(">>facebook already inited");
        }
	}

	private static void CallFBAPI()
	{

	}

    private static void CallFBInit()
    {
        FB.Init(OnInitComplete, OnHideUnity);
    }

    private static void OnInitComplete()
    {
        Debug.Log(">>FaceBook: Init completed. User is logged in?: " + FB.IsLoggedIn);

        // The flag is set before the callback runs, so the callback sees isInit true; it is passed
        // null rather than a result.
        isInit = true;

        if (mInitCallback != null)
            mInitCallback(null);
    }

    public static void SetInitCallback(Facebook.FacebookDelegate givenCallback)
    {
        mInitCallback = givenCallback;
    }

    private static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    public static void Login(Facebook.FacebookDelegate givenCallback = null)
    {
        mLogInCallback = givenCallback;
        // Asks for the email and publish_actions permissions; LoginCallback forwards the result to
        // the caller on every outcome.
        FB.Login("email,publish_actions", LoginCallback);
    }

    private static void LoginCallback(FBResult result)
    {
        // An error takes precedence; without one, a user who is still not logged in counts as
        // having cancelled.
        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            lastResponse = "Login cancelled by Player";
        }
        else
        {
            lastResponse = "Login was successful!";
        }

        Debug.Log("FaceBook: " + lastResponse);

        if (mLogInCallback != null)
            mLogInCallback(result);
    }

    /// <summary>
    /// Uploads the bytes as a PNG attachment with a fixed message to the user's photos, and the
    /// result reaches the caller through PostCallback.
    /// </summary>
    public static void PostToFacebook(byte[] img, Facebook.FacebookDelegate givenCallback)
	{
        mPostCallback = givenCallback;

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", img, "IceCreamNomsters.png");
        wwwForm.AddField("message", "Look at the score I got in Ice Cream Nomsters!");

        FB.API("me/photos", Facebook.HttpMethod.POST, PostCallback, wwwForm);
	}

    private static void PostCallback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!ApiQuery.Contains("/picture"))
        {
            lastResponse = "Success Response:\n" + result.Text;
        }
        else
        {
            lastResponse = "Success Response:\n";
        }

        Debug.Log("FaceBook: " + lastResponse);

        if (mPostCallback != null)
            mPostCallback(result);
    }

    public static void Invite(Facebook.FacebookDelegate givenCallback)
    {
        // Uses the same slot as PostToFacebook, so a pending post callback is replaced;
        // AppRequestCallback invokes this one.
        mPostCallback = givenCallback;

		FB.AppRequest(
			"Om nom nom!",
			null,
			"",
			null,
			null,
			"",
			"Play Ice Cream Nomsters!",
			AppRequestCallback
		);
	}

	private static void AppRequestCallback(FBResult result) {
        // The count is reset first, so it stays 0 for a cancelled, null or unrecognised response.
        // Otherwise it becomes the length of the parsed "to" array; for example, 3 recipients
        // gives 3.
        invitedPeople = 0;

        if (result != null) {
            SimpleJSON.JSONNode responseObject = SimpleJSON.JSON.Parse(result.Text);
            if ((string)responseObject["cancelled"] == "true") {
                Debug.Log("Invite request cancelled");

			} else if (responseObject["to"].Count > 0) {
				invitedPeople = responseObject["to"].Count;
				Debug.Log("Invite request sent to " + invitedPeople +" people");
			} else {
				Debug.Log("unknown response");
			}

		} else {
			Debug.Log("crap, result is null");
			status = "none";
		}
        
        // Every path ends with status "none", and the stored callback gets the result even when it
        // is null.
        status = "none";

        if (mPostCallback != null)
            mPostCallback(result);
    }
	
	/// <summary>
	/// Posts the score as a string field to the current user's scores endpoint; the result is only
	/// logged, and no caller callback is involved.
	/// </summary>
	public static void UpdateScore(int score) {
		Debug.Log("posting score "+score+" to user "+FB.UserId);
		Dictionary<string, string> query;
		query = new Dictionary<string, string>();
		query.Add("score", score.ToString());
		FB.API(FB.UserId+"/scores", Facebook.HttpMethod.POST, UpdateScoreCallback, query);
	}

	public static void UpdateScoreCallback(FBResult result) {
		if (result != null) {
			Debug.Log(result.Text);
		} else {
			Debug.Log("crap, result is null");
			status = "none";
		}
		status = "none";
	}

    /// <summary>
    /// Fetches the current user's scores; GetScoreCallback logs the text and forwards the result,
    /// even a null one, to the stored delegate.
    /// </summary>
    public static void GetScore(Facebook.FacebookDelegate givenCallback)
	{
		Debug.Log("getting score from user "+FB.UserId);
        mScoreCallback = givenCallback;
		Dictionary<string, string> query;
		query = new Dictionary<string, string>();
		FB.API(FB.UserId+"/scores", Facebook.HttpMethod.GET, GetScoreCallback, query);
	}

	public static void GetScoreCallback(FBResult result) {
		if (result != null) {
			Debug.Log(result.Text);
		} else {
			Debug.Log("crap, result is null");
			status = "none";
		}
		status = "none";

        if (mScoreCallback != null)
            mScoreCallback(result);
	}

	/// <summary>
	/// The given delegate goes straight to FB.API for the app's scores endpoint, so it receives the
	/// result directly; mHighscoresCallback is stored but not invoked here.
	/// </summary>
	public static void GetHighscores(Facebook.FacebookDelegate givenCallback)
	{
		Debug.Log("getting highscores from friends of user "+FB.UserId);
        mHighscoresCallback = givenCallback;
		Dictionary<string, string> query;
		query = new Dictionary<string, string>();
		FB.API(FB.AppId+"/scores", Facebook.HttpMethod.GET, givenCallback, query);
	}
}
