// Stand-in for the publisher's ad service (MyAdsManager, eMyAdsTypes): ShowAds logs the ad and,
// half a second of unscaled time later (never inside ShowAds), reports it finished to the callback
// set with SetCallback. An interstitial reports true; a rewarded video reports RewardedVideoResult.
using System;
using System.Collections;
using UnityEngine;

public enum eMyAdsTypes
{
	INTERSTITIAL,
	VIDEO
}

public class MyAdsManager : MonoBehaviour
{
	const float adLength = 0.5f;

	static MyAdsManager instance;

	/// <summary>Stand-in only (host, tests): whether a rewarded video reports that it was watched
	/// to the end (default true).</summary>
	public static bool RewardedVideoResult = true;

	Action<eMyAdsTypes, bool> callback;

	/// <summary>The service lives on its own object, kept across scene loads and made on first use.</summary>
	public static MyAdsManager Instance
	{
		get
		{
			if (instance == null)
			{
				var serviceObject = new GameObject("MyAdsManager");
				DontDestroyOnLoad(serviceObject);
				instance = serviceObject.AddComponent<MyAdsManager>();
			}
			return instance;
		}
	}

	public void SetCallback(Action<eMyAdsTypes, bool> callback)
	{
		this.callback = callback;
	}

	public void ShowAds(eMyAdsTypes adsType)
	{
		Debug.Log("MyAds: showing " + adsType);
		StartCoroutine(FinishAd(adsType));
	}

	IEnumerator FinishAd(eMyAdsTypes adsType)
	{
		yield return new WaitForSecondsRealtime(adLength);
		bool result = adsType != eMyAdsTypes.VIDEO || RewardedVideoResult;
		Debug.Log("MyAds: " + adsType + " finished, " + result);
		if (callback != null)
			callback(adsType, result);
	}

	/// <summary>Stand-in only (host, between runs): a rewarded video reports true again.</summary>
	public static void HostReset()
	{
		RewardedVideoResult = true;
	}
}
