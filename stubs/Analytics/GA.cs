// Stand-in for the GameAnalytics client: each design event is logged, nothing is sent.
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Debug.Log("GA: " + eventName);
			}
		}
	}
}
