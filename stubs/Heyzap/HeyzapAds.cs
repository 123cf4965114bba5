// Stand-in for the Heyzap ads SDK (HeyzapAds, HZInterstitialAd, HZIncentivizedAd): the calls
// AdManager makes, plain. Start and Fetch are logged and a fetch reports "available" to the rewarded
// ad's display listener. No ad is ever shown through it.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void Start(string publisherId, int options)
		{
			Debug.Log("Heyzap: started (" + publisherId + ")");
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		// No interstitial is ever fetched or shown here, so the listener is never called.
		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			Debug.Log("Heyzap: interstitial listener set");
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
		}

		public static void Fetch()
		{
			Debug.Log("Heyzap: rewarded video fetched");
			if (listener != null)
				listener("available", "default");
		}
	}
}
