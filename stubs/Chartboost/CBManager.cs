// Stand-in for the Chartboost ad SDK's events (see CBBinding).
using System;

namespace Chartboost
{
	public class CBManager
	{
		public enum CBImpressionError { Internal, NoAdFound }

		public static Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
		public static Action<string> didDismissInterstitialEvent;
		public static Action<string> didCloseInterstitialEvent;
		public static Action<string> didClickInterstitialEvent;
		public static Action<string> didCacheInterstitialEvent;
		public static Action<string> didShowInterstitialEvent;
		public static Action<CBImpressionError> didFailToLoadMoreAppsEvent;
		public static Action didDismissMoreAppsEvent;
		public static Action didCloseMoreAppsEvent;
		public static Action didClickMoreAppsEvent;
		public static Action didCacheMoreAppsEvent;
		public static Action didShowMoreAppsEvent;

		internal static void Raise(Action<string> handler, string location)
		{
			if (handler != null)
				handler(location);
		}
	}
}
