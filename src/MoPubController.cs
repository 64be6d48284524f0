using UnityEngine;
using System;
using EscapeEngine;

/// <summary>
/// Wraps MoPub banners and interstitials, all gated by GameManager's ads flag except HideBanner. On
/// first use, LazyInit subscribes to MoPubManager's interstitial events. A load event shows the ad
/// at once, and the failed, shown, clicked and dismissed events are logged and forwarded through
/// this class's own static events. Requesting an interstitial therefore shows it only after the
/// load callback arrives.
/// </summary>
public static class MoPubController
{
    /// <summary>
    /// Static events keep their subscribers until they are removed, so short-lived listeners must
    /// unsubscribe, as VideoAd does in OnDestroy.
    /// </summary>
    public static event Action OnInterstitialFailedEvent;
    public static event Action OnInterstitialShownEvent;
    public static event Action OnInterstitialClickedEvent;
    public static event Action OnInterstitialDismissedEvent;

    static bool bInitialized = false;
    static string kAdUnitIdBanner = "YOUR_BANNER_AD_UNIT_ID";
    static string kAdUnitIdInterstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    public static void LazyInit()
    {
        // The flag stops repeat calls from adding the same handlers again, which would run each
        // handler several times per event.
        if (bInitialized) return;

        bInitialized = true;

        MoPubManager.onInterstitialLoadedEvent += OnInterstitialDidLoadAd;
        MoPubManager.onInterstitialFailedEvent += OnInterstitialFailed;
        MoPubManager.onInterstitialShownEvent += OnInterstitialShown;
        MoPubManager.onInterstitialClickedEvent += OnInterstitialClicked;
        MoPubManager.onInterstitialDismissedEvent += OnInterstitialDismissed;
    }

    private static void OnInterstitialDidLoadAd()
    {
        Debug.Log("OnInterstitialDidLoadAd");
        Debug.Log("MoPubIntersticialKey "+ kAdUnitIdInterstitial);
        // The ad is displayed here rather than in ShowInterstitialAd, which only sends the
        // request.
        MoPub.showInterstitialAd(kAdUnitIdInterstitial);
    }

    private static void OnInterstitialFailed()
    {
        Debug.Log("OnInterstitialFailed");

        if (OnInterstitialFailedEvent != null)
        {
            OnInterstitialFailedEvent();
        }
    }

    private static void OnInterstitialShown()
    {
        Debug.Log("OnInterstitialShown");

        if (OnInterstitialShownEvent != null)
        {
            OnInterstitialShownEvent();
        }
    }

    private static void OnInterstitialClicked()
    {
        Debug.Log("OnInterstitialClicked");

        if (OnInterstitialClickedEvent != null)
        {
            OnInterstitialClickedEvent();
        }
    }

    private static void OnInterstitialDismissed()
    {
        Debug.Log("OnInterstitialDismissed");

        if (OnInterstitialDismissedEvent != null)
        {
            OnInterstitialDismissedEvent();
        }
    }

    public static void ShowBanner()
    {
        if (!MonoSingleton<GameManager>.Instance.bIsAdsEnabled)
            return;

        LazyInit();

        // Any banner already showing is hidden before a new one is created at the bottom center.
        HideBanner();
        MoPub.createBanner(kAdUnitIdBanner, MoPubAdPosition.BottomCenter);
        MoPub.showBanner(true);
    }

    public static void HideBanner()
    {
        LazyInit();
        MoPub.showBanner(false);
    }

    public static void ShowInterstitialAd()
    {
        if (!MonoSingleton<GameManager>.Instance.bIsAdsEnabled)
            return;

        LazyInit();
        Debug.Log("ShowInterstitialAd");
        Debug.Log("MoPubIntersticialKey " + kAdUnitIdInterstitial);
        MoPub.requestInterstitialAd(kAdUnitIdInterstitial, string.Empty);
    }
}
