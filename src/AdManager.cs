/*
 * Keeps one persistent ad controller that holds interstitial ads back until enough game-over
 * screens have passed, and sends rewarded-video requests through MyAdsManager. Each Show method
 * stores the caller's callback in a field and asks MyAdsManager for an ad. The result comes back
 * through OnAdsResult, which invokes the matching stored callback and clears it. The Heyzap
 * listeners registered in Awake invoke those same fields and refetch the incentivized ad after
 * each display outcome. Only one callback per ad kind is held, so a second request before the
 * first result replaces it.
 */
using UnityEngine;
using System.Collections;
using Heyzap;
using System;

public class AdManager : MonoBehaviour
{
	/// <summary>
	/// Evaluates to 480.
	/// </summary>
	const float adFrequencyTime = 60 * 8;
    public static AdManager instance;

    /// <summary>
    /// Advances by Time.unscaledDeltaTime, so it keeps counting while Time.timeScale is zero.
    /// </summary>
    float unscaledTimer = 0f;
    /// <summary>
    /// Static, so it survives scene loads and is shared with any code that reads it.
    /// </summary>
    public static int counter = 0;

    System.Action handler,handlerRewarded;

    public void Awake()
    {
        // A second copy created by a scene load destroys itself; the return stops it from
        // registering callbacks again.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        // Registered before the noAds check, so purchasers who removed ads still get results from
        // MyAdsManager.
        MyAdsManager.Instance.SetCallback(OnAdsResult);

        // With noAds set, Heyzap is never started and neither Heyzap listener is registered.
        if (InAppPurchasing.noAds) { return; }
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);

        // Prefetches so the first rewarded request has an ad ready.
        HZIncentivizedAd.Fetch();

        HZInterstitialAd.SetDisplayListener((string adState, string adTag) =>
        {
            Debug.Log("HZ " + adState);

            // Each of the hide, click and failed states invokes handler without clearing it.
            if (adState.Equals("hide") && handler != null)
            {
                handler();
            }
            if (adState.Equals("click") && handler != null)
            {
                handler();
            }
            if (adState.Equals("failed") && handler != null)
            {
                handler();
            }

        });

        HZIncentivizedAd.SetDisplayListener((string adState, string adTag) =>
        { 
            // On a completed view the next ad is fetched, the reward runs, and the field is
            // cleared so it fires at most once.
            if (adState.Equals("incentivized_result_complete"))
            {
                HZIncentivizedAd.Fetch();
                if (handlerRewarded != null)
                {
					handlerRewarded ();
                }
				handlerRewarded = null;
            }
            else if (adState.Equals("incentivized_result_incomplete"))
            {
                HZIncentivizedAd.Fetch();
            }
            else if (adState.Equals("hide"))
            {
                HZIncentivizedAd.Fetch();
            }
            else if (adState.Equals("failed"))
            {
                HZIncentivizedAd.Fetch();
            }
            else if (adState.Equals("fetch_failed"))
            {
				// Retries the fetch after 5 * 60 = 300 seconds.
				Delay(5 * 60, () =>{
					HZIncentivizedAd.Fetch();
				});
            }
        });

    }

	private void OnEnable()
	{
		UserInterfaceCamera.OnActivateGameOverScreen += IncrememntAdCounter;
	}

	private void OnDisable()
	{
		UserInterfaceCamera.OnActivateGameOverScreen -= IncrememntAdCounter;
	}

    void IncrememntAdCounter()
    {
        counter++;
    }

	private void Update()
	{
        unscaledTimer += Time.unscaledDeltaTime;
	}

    public bool Show(System.Action handler)
    {
        // Example: after three game overs counter is 3 and this returns false. On the fourth, it
        // stores the handler, resets counter to 0 and returns true. When it returns false the
        // handler is never called.
        if (counter >= 4)
        {
            this.handler = handler;
            counter = 0;
            MyAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL);
            return true;
        }

        return false;
    }

    public bool ShowRewarded(System.Action handler)
    {
		// Returns true whether or not a video is available.
		handlerRewarded = handler;
        MyAdsManager.Instance.ShowAds(eMyAdsTypes.VIDEO);
        return true;
    }

    public static void Delay(float delay, System.Action action)
    {
        // Uses the static instance, so Awake must have run first.
        instance.StartCoroutine(instance.CoDelay(delay, action));
    }
    IEnumerator CoDelay(float delay, System.Action action)
    {
        // WaitForSeconds uses scaled time, so a paused game postpones the action.
        yield return new WaitForSeconds(delay);
        action();
    }

    void HeyzapHandler(string adState, string adTag)
    {
        Debug.Log("HZ " + adState);

        if (adState.Equals("hide") && handler != null)
        {
            handler();
        }
        if (adState.Equals("click") && handler != null)
        {
            handler();
        }
        if (adState.Equals("failed") && handler != null)
        {
            handler();
        }
    }
    /// <summary>
    /// Applies the same state handling as the incentivized listener registered in Awake.
    /// </summary>
    void HeyzapHandlerIncentivized(string adState, string adTag)
    {
        if (adState.Equals("incentivized_result_complete"))
        {
            HZIncentivizedAd.Fetch();
            if (handlerRewarded != null)
            {
                handlerRewarded();
            }
            handlerRewarded = null;
        }
        else if (adState.Equals("incentivized_result_incomplete"))
        {
            HZIncentivizedAd.Fetch();
        }
        else if (adState.Equals("hide"))
        {
            HZIncentivizedAd.Fetch();
        }
        else if (adState.Equals("failed"))
        {
            HZIncentivizedAd.Fetch();
        }
        else if (adState.Equals("fetch_failed"))
        {
			Delay(5*60, () =>
				{
					HZIncentivizedAd.Fetch();
				});
        }
    }

    public void OnAdsResult(eMyAdsTypes adsType, bool result)
    {
        switch (adsType)
        {
            // handlerRewarded runs only when the reward was earned; handlerRewardedBool is told
            // either way. Both are cleared so each fires at most once.
            case eMyAdsTypes.VIDEO:
                // If no handlerRewarded is stored, a failed video leaves sound and music
                // unchanged.
                if (handlerRewarded != null)
                {
                    if (result)
                        handlerRewarded();
                    else
                    {
                        // The caller muted the sound for the video; with no reward it comes back here.
                        AudioManager.Instance.EnableSoundEffects();
                        SpinMasterDJ.Instance.TurnOnMusic();
                    }
                }
                handlerRewarded = null;

                if (handlerRewardedBool != null)
                {
                    handlerRewardedBool(result);
                }
                handlerRewardedBool = null;
                
                break;
            // The result flag is ignored here, so handler runs whether or not the interstitial was
            // shown.
            case eMyAdsTypes.INTERSTITIAL:
                if (handler != null)
                {
                    handler();
                }
                handler = null;
                break;
        }
    }

    public System.Action<bool> handlerRewardedBool;
    /// <summary>
    /// Both video requests share OnAdsResult, so if both callbacks are set, a single result serves
    /// both.
    /// </summary>
    public void ShowRewardedWithBool(System.Action<bool> handler)
    {
        handlerRewardedBool = handler;
        MyAdsManager.Instance.ShowAds(eMyAdsTypes.VIDEO);
    }
}
