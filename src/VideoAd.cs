/*
 * Shows an interstitial ad on a temporary GameObject and runs a callback once the ad ends. ShowAd
 * creates the object, and Unity runs Awake and OnEnable during AddComponent. OnEnable therefore
 * mutes music and requests the ad through MoPubController before PrivatePlayAd stores the
 * callback. Dismissed, clicked or failed interstitial events call StopShowAd, which unmutes music
 * if this component muted it, invokes the callback and destroys the object. On the Amazon platform
 * no object is created and the callback runs at once.
 */
using UnityEngine;
using System;
using EscapeEngine;
using Boomlagoon.JSON;


internal class VideoAd : MonoBehaviour
{
    public enum VideoProcessState {videoDefault, showVideoAd, showMopub, DoCallback};

    GameManager manager;
    Action _callback;
    /// <summary>
    /// Starts as videoDefault. OnEnable only starts an ad in that state, and ReturnToLastMenu
    /// resets it.
    /// </summary>
    VideoProcessState currentState;

    AudioManager audioManager;
    /// <summary>
    /// True only when music was playing before this component muted it, so music is unmuted only in
    /// that case.
    /// </summary>
    bool isMusicOn;

    /// <summary>
    /// View ad, and callback when ad will be closed
    /// </summary>
    /// <param name="callback"> Action, that called when ad will be closed </param>
    public static void ShowAd(Action callback)
    {
        // Amazon builds skip ads entirely but still finish the caller's flow through the callback.
        if (CustomPromotion.Settings.CurrentPlatform == global::CustomPromotion.Settings.Platform.Amazon)
        {
            if (callback != null)
                callback();
            return;
        }

        GameObject videoObject = new GameObject("VideoAD");
        VideoAd component = (VideoAd)videoObject.AddComponent(typeof(VideoAd));
        component.PrivatePlayAd(callback);
    }
    private void PrivatePlayAd(Action callback)
    {
        _callback = callback;

        // With ads disabled, the callback runs and the object is destroyed straight away.
        if (!manager.bIsAdsEnabled)
        {
            ReturnToLastMenu();
            return;
        }
    }
    void Awake()
    {
        if ((manager == null) || (manager.Equals(null)))
            manager = MonoSingleton<GameManager>.Instance;
        audioManager = manager.AudioManager;


        // Subscribed here and removed in OnDestroy, so a destroyed instance gets no later ad
        // events from the static class.
        MoPubController.OnInterstitialDismissedEvent += StopShowAd;
        MoPubController.OnInterstitialClickedEvent += StopShowAd;
        MoPubController.OnInterstitialFailedEvent += StopShowAd;
    }

    void OnDestroy()
    {
        MoPubController.OnInterstitialDismissedEvent -= StopShowAd;
        MoPubController.OnInterstitialClickedEvent -= StopShowAd;
        MoPubController.OnInterstitialFailedEvent -= StopShowAd;
    }

    void OnApplicationQuit()
    {
        if(isMusicOn)
        {
            audioManager.MuteMusic = false;
            isMusicOn = false;
        }
    }

    void OnApplicationPause(bool isPause)
    {
        PauseAction(isPause);
    }

    void OnApplicationFocus(bool isFocus)
    {
        PauseAction(!isFocus);
    }

    void PauseAction( bool isPause)
    {
        Debug.Log("Pause Action");
        if(isPause)
        {
        }        
    }

    void OnEnable()
    {
        Debug.Log("Enable");
        // Prevents a second request when the object is enabled again while an ad is already in
        // progress (state showMopub).
        if(currentState == VideoProcessState.videoDefault)
        {
            isMusicOn = !MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic;

            if(isMusicOn)
                MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic = true;

            if (!manager.bIsAdsEnabled)
            {
                ReturnToLastMenu();
                return;
            }

            Debug.Log("Start video AD");
            ShowVideoAdIfNeed();
        }
    }

    void ShowVideoAdIfNeed()
    {
        Debug.Log("Try show mopub, videoController = null");

        currentState = VideoProcessState.showMopub;
        MoPubController.ShowInterstitialAd();
    }

    void OnVideoAdUnavailable()
    {
        Debug.Log("Video unavailable");
        currentState = VideoProcessState.showMopub;
        MoPubController.ShowInterstitialAd();
    }

    public void StopShowAd()
    {
        Debug.Log("Stop ad");
        ReturnToLastMenu();
    }

    void OnWalkthroughVideoStop(JSONObject result)
    {
        Debug.Log("Stop walk video");
        ReturnToLastMenu();
    }

    public void ReturnToLastMenu()
    {
        Debug.Log("Return to last menu");
        currentState = VideoProcessState.videoDefault;
        if (isMusicOn)
        {
            // Unmutes only if music is still muted. If something else already unmuted it,
            // isMusicOn stays set.
            if(manager.AudioManager.MuteMusic)
            {
                manager.AudioManager.MuteMusic = false;
                isMusicOn = false;
            }
        }
        if (_callback != null)
            _callback();
        // Destroy takes effect at the end of the frame, so later code in the same frame still sees
        // the object.
        Destroy(this.gameObject);
    }
}
