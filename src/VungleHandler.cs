/*
 * Simulates a rewarded video: it mutes the background music, waits one second, then restores the
 * music and reports success to the caller's callback.
 */
using UnityEngine;
using System;

public class VungleHandler : MonoBehaviour
{
	private static bool mInitialized = false;
	
	private const string APP_ID_IOS = "YOUR_VUNGLE_APP_ID";
	
	private Action<bool> mCallback;
	
	
	//Fake implementation for VungleUnifiedHandler
	public bool HasVideoAvailable()
	{
		return true;
	}
	
	public void PlayVideo( Action<bool> callback )
	{
		mCallback = callback;
		OnVideoStarts();
		// Invoke looks the method up by its name string, so renaming OnVideoFinished would break
		// this call.
		Invoke("OnVideoFinished", 1f);
	}
	
	private void OnVideoStarts()
	{
		BackgroundMusic.backgroundMusicSource.enabled = false;
	}
	
	private void OnVideoFinished()
	{
		BackgroundMusic.backgroundMusicSource.enabled = true;
		mCallback(true);
	}
}
