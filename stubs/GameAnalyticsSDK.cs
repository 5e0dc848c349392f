// Stand-in for the GameAnalytics SDK: design events are printed.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GA_Design
	{
		public static void NewEvent(string eventName) { Debug.Log("Analytics: " + eventName); }
	}
}
