// Stand-in for the Prime31 plug-ins: Google Play billing (GoogleIAB) and Flurry analytics
// (FlurryAnalytics). Each call is recorded as a log line; a consumed product is no longer owned.
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		public static void consumeProduct(string sku)
		{
			QUADETRA.POAIAP.IAP.Consume(sku);
			Debug.Log("GoogleIAB: consumed " + sku);
		}
	}

	public static class FlurryAnalytics
	{
		public static void logEvent(string eventName)
		{
			Debug.Log("Flurry: " + eventName);
		}

		public static void logEvent(string eventName, bool isTimed)
		{
			Debug.Log("Flurry: " + eventName);
		}
	}
}
