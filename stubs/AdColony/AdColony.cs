// Stand-in for the AdColony video ad SDK. Ads are not rebuilt: a configured zone always has a video, and showing it
// logs and reports it shown. The game configures AdColony on Android and iPhone only, so here it stays unconfigured.
using UnityEngine;

public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool ad_was_shown);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Debug.Log("AdColony: configured " + appId);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return true;
	}

	public static void ShowVideoAd(string zoneId)
	{
		Debug.Log("AdColony: video ad in zone " + zoneId);
		OnVideoStarted();
		OnVideoFinished(true);
	}
}

/// <summary>The kinds of AdColony video zone.</summary>
public enum ADCVideoZoneType { None, Interstitial, V4VC }
