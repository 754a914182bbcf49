using UnityEngine;


public class ChartBoostHandler : MonoBehaviour
{
	private const string IOS_APPID = "YOUR_IOS_APP_ID";
	private const string IOS_SIGNATURE = "YOUR_IOS_APP_SIGNATURE";
	private const string ANDROID_APPID = "YOUR_ANDROID_APP_ID";
	private const string ANDROID_SIGNATURE = "YOUR_ANDROID_APP_SIGNATURE";
	
	private bool mInterstitialCached = false;
	public System.Action didDismiss;
	
	public ChartBoostHandler()
	{
		
	}
	
	public void Update()
	{
		// IMPORTANT: Be sure to add this for Android back button support
		if( Input.GetKeyUp( KeyCode.Escape ) && Chartboost.CBBinding.onBackPressed() )
			return;
	}

	void OnEnable()
	{
#if UNITY_IPHONE
		// Initialize the Chartboost plugin
		Chartboost.CBBinding.init( IOS_APPID, IOS_SIGNATURE );
#else
		// Initialize the Chartboost plugin
		Chartboost.CBBinding.init( ANDROID_APPID, ANDROID_SIGNATURE );
#endif
		
		// Listen to all impression-related events
		Chartboost.CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent += didDismissInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent += didCloseInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent += didClickInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent += didShowInterstitialEvent;
		
		Chartboost.CBManager.didFailToLoadMoreAppsEvent += didFailToLoadMoreAppsEvent;
		Chartboost.CBManager.didDismissMoreAppsEvent += didDismissMoreAppsEvent;
		Chartboost.CBManager.didCloseMoreAppsEvent += didCloseMoreAppsEvent;
		Chartboost.CBManager.didClickMoreAppsEvent += didClickMoreAppsEvent;
		Chartboost.CBManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;
		Chartboost.CBManager.didShowMoreAppsEvent += didShowMoreAppsEvent;
	}

    void OnApplicationPause( bool paused )
    {
        Chartboost.CBBinding.pause( paused );
    }

	void OnDisable()
	{
		Chartboost.CBBinding.destroy();
		
		// Remove event handlers
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent -= didDismissInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent -= didCloseInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent -= didClickInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;
		
		Chartboost.CBManager.didFailToLoadMoreAppsEvent -= didFailToLoadMoreAppsEvent;
		Chartboost.CBManager.didDismissMoreAppsEvent -= didDismissMoreAppsEvent;
		Chartboost.CBManager.didCloseMoreAppsEvent -= didCloseMoreAppsEvent;
		Chartboost.CBManager.didClickMoreAppsEvent -= didClickMoreAppsEvent;
		Chartboost.CBManager.didCacheMoreAppsEvent -= didCacheMoreAppsEvent;
		Chartboost.CBManager.didShowMoreAppsEvent -= didShowMoreAppsEvent;
	}
	
	
	void OnGUII()
	{
		GUI.enabled = !Chartboost.CBBinding.isImpressionVisible();
		GUI.matrix = Matrix4x4.Scale( new Vector3( 2, 2, 2 ) );
		
		if( GUILayout.Button( "Cache Interstitial" ) )
			Chartboost.CBBinding.cacheInterstitial( "Default" );
		
		if( GUILayout.Button( "Show Interstitial" ) )
			Chartboost.CBBinding.showInterstitial( "Default" );
		
		if( GUILayout.Button( "Cache More Apps" ) )
			Chartboost.CBBinding.cacheMoreApps();
		
		if( GUILayout.Button( "Show More Apps" ) )
			Chartboost.CBBinding.showMoreApps();
	}
	
	public void CacheInterstitial()
	{
        Chartboost.CBBinding.cacheInterstitial( "Default" );
	}
	
	public void ShowInterstitial()
	{
		Chartboost.CBBinding.showInterstitial( "Default" );
	}
	
	public bool HasInterstitial()
	{
		return mInterstitialCached;
	}

	public void Dismissed()
	{
		if(didDismiss != null)
		{
			didDismiss();
		}
	}
	
    #region Interstitial events
	private void didFailToLoadInterstitialEvent( string location, Chartboost.CBManager.CBImpressionError error )
	{
		Debug.Log( string.Format( "didFailToLoadInterstitialEvent: {0} at location {1}", error, location ) );
	}

	private void didDismissInterstitialEvent( string location )
	{
		Debug.Log( "didDismissInterstitialEvent: " + location );
		Dismissed();
	}

	private void didCloseInterstitialEvent( string location )
	{
		Debug.Log( "didCloseInterstitialEvent: " + location );
	}

	private void didClickInterstitialEvent( string location )
	{
		Debug.Log( "didClickInterstitialEvent: " + location );
	}

	private void didCacheInterstitialEvent( string location )
	{
		Debug.Log( "didCacheInterstitialEvent: " + location );
		mInterstitialCached = true;
	}

	private void didShowInterstitialEvent( string location )
	{
		Debug.Log( "didShowInterstitialEvent: " + location );
		mInterstitialCached = false;
	}
#endregion
	
    #region More Apps events
	private void didFailToLoadMoreAppsEvent( Chartboost.CBManager.CBImpressionError error )
	{
		Debug.Log( string.Format( "didFailToLoadMoreAppsEvent: {0}", error ) );
	}
	
	private void didDismissMoreAppsEvent()
	{
		Debug.Log( "didDismissMoreAppsEvent" );
	}

	private void didCloseMoreAppsEvent()
	{
		Debug.Log( "didCloseMoreAppsEvent" );
	}
	
	private void didClickMoreAppsEvent()
	{
		Debug.Log( "didClickMoreAppsEvent" );
	}
	
	private void didCacheMoreAppsEvent()
	{
		Debug.Log( "didCacheMoreAppsEvent" );		
	}

	private void didShowMoreAppsEvent()
	{
		Debug.Log( "didShowMoreAppsEvent" );		
	}
#endregion
}
