// Stand-in for the Chartboost ad SDK's calls. Ads are not rebuilt: an interstitial is cached when asked, and when
// shown it is logged and dismissed at once.
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		private static bool mImpressionVisible;

		public static void init(string appId, string appSignature)
		{
			Debug.Log("Chartboost: init " + appId);
		}

		public static bool onBackPressed()
		{
			return false;
		}

		public static void pause(bool paused) { }

		public static void destroy() { }

		public static bool isImpressionVisible()
		{
			return mImpressionVisible;
		}

		public static void cacheInterstitial(string location)
		{
			CBManager.Raise(CBManager.didCacheInterstitialEvent, location);
		}

		public static void showInterstitial(string location)
		{
			Debug.Log("Chartboost: interstitial at " + location);
			mImpressionVisible = true;
			CBManager.Raise(CBManager.didShowInterstitialEvent, location);
			mImpressionVisible = false;
			CBManager.Raise(CBManager.didDismissInterstitialEvent, location);
		}

		public static void cacheMoreApps()
		{
			Debug.Log("Chartboost: cache more apps");
		}

		public static void showMoreApps()
		{
			Debug.Log("Chartboost: more apps");
		}
	}
}
