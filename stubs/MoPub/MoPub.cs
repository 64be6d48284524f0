// Plain stand-in for the MoPub ad SDK: there is no ad network here, so an interstitial request fails on a
// later frame, as the real SDK answers; banners are only logged, and whether one shows can be read.
using System;
using UnityEngine;

public enum MoPubAdPosition
{
    BottomCenter
}

public static class MoPub
{
    internal static bool bannerShowing;

    public static void createBanner(string adUnitId, MoPubAdPosition position)
    {
        Debug.Log("MoPub.createBanner " + adUnitId + " " + position);
    }

    public static void showBanner(bool shouldShow)
    {
        bannerShowing = shouldShow;
        Debug.Log("MoPub.showBanner " + shouldShow);
    }

    public static void requestInterstitialAd(string adUnitId, string keywords)
    {
        Debug.Log("MoPub.requestInterstitialAd " + adUnitId);
        Engine.Later(MoPubManager.InterstitialFailed);
    }

    public static void showInterstitialAd(string adUnitId)
    {
        Debug.Log("MoPub.showInterstitialAd " + adUnitId);
    }
}

public static class MoPubManager
{
    public static event Action onInterstitialLoadedEvent;
    public static event Action onInterstitialFailedEvent;
    public static event Action onInterstitialShownEvent;
    public static event Action onInterstitialClickedEvent;
    public static event Action onInterstitialDismissedEvent;

    internal static void InterstitialFailed()
    {
        if (onInterstitialFailedEvent != null)
            onInterstitialFailedEvent();
    }
}
