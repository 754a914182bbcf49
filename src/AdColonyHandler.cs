/*
 * Wraps the AdColony video-ad plugin. Start picks an app ID and zone for Android or iPhone,
 * configures the plugin and registers start and finish handlers. PlayVideo shows an ad in that
 * zone and stores a callback, which OnVideoFinished invokes once and clears. Background music is
 * switched off while an ad plays.
 */
using UnityEngine;

public class AdColonyHandler : MonoBehaviour {
    
    private const string ZONE_1_ANDROID = "YOUR_ADCOLONY_ANDROID_ZONE_ID";
    private const string ZONE_1_IOS = "YOUR_ADCOLONY_IOS_ZONE_ID";
    
    private const string APP_ID_ANDROID = "YOUR_ADCOLONY_ANDROID_APP_ID";
    private const string APP_ID_IOS = "YOUR_ADCOLONY_IOS_APP_ID";
    private bool mInitialized;
    
	private System.Action<bool> mCallback;

    private string feedback;
    private string zone = string.Empty;
    
    void Start()
    {		
        AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnVideoStarted = OnVideoStarted;
		
		string appId = string.Empty;
		if (Application.platform == RuntimePlatform.Android)
		{
			appId = APP_ID_ANDROID;
			zone = ZONE_1_ANDROID;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			appId = APP_ID_IOS;
			zone = ZONE_1_IOS;
		}
		
		// On any other platform appId stays empty, so the plugin is never configured and
		// mInitialized stays false.
		if (appId != string.Empty) {
			AdColony.Configure(
				"version:1.0,store:google",
				appId, // ADC App ID.
				zone); 
			mInitialized = true;
		}
    }
    
    public bool HasVideoAvailable()
    {
		if (mInitialized) {
	        bool result = AdColony.IsVideoAvailable(zone);
		
	        if(result)
	        	Debug.Log("Video is available");
	        else
	            Debug.Log("No video available!");
			
			return result;
		} else if (Application.platform == RuntimePlatform.WindowsEditor) {
			return true;
		}
		
		return false;
    }
    
    public void PlayVideo(System.Action<bool> callback)
    {
		mCallback = callback;
		if (mInitialized) {
       		AdColony.ShowVideoAd(zone);
		} else {
			// Without a configured plugin, the callback fires at once with true, so callers carry
			// on as if an ad was shown.
			OnVideoFinished(true);
		}
    }
    
    
    void OnVideoStarted() {
		BackgroundMusic.backgroundMusicSource.enabled = false;
    }
    
    void OnVideoFinished(bool ad_was_shown)
    {		
		BackgroundMusic.backgroundMusicSource.enabled = true;
		// PlayVideo must have set mCallback before this runs; clearing it afterwards keeps one
		// request from being answered twice.
		mCallback(ad_was_shown);
		mCallback = null;
    }
}
