/*
 * Runs the watch-video screen. On enable it mutes music that was playing. When ads are disabled it
 * opens the walkthrough video URL for GameManager.CurrentVideoIndex at once. Otherwise it plays a
 * Vungle ad, falling back to a MoPub interstitial, and opens the video when the ad closes, fails
 * or is clicked. currentState records the step. When the app regains focus after the video opened,
 * it restores music and goes to the menu stored in lastTransition. OnEnable and OnDisable call
 * hAwake and hOnDestroy, so ad handlers are attached and removed each time the object is shown or
 * hidden.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace EscapeEngine.UILogic
{
    public class WatchVideoController : MonoBehaviour 
    {
		private VideoProcessState currentState;
		private bool cantLoadYouTube;
        [SerializeField] private VungleMenuController vungleController;
        public bool isPurchased;
		private bool muteMusic;
		private bool youtubeIsPlayingNow;
        private AudioManager audioManager;
        private bool isSDKVesrionAvailable;
        private bool wasReturnTransition;
        private bool isVideoShowing;
        /// <summary>
        /// This is true only when music was playing on entry, and only then is music unmuted again,
        /// so a player who had muted it keeps it muted.
        /// </summary>
        private bool isMusicOn;

        void hAwake()
        {
            Debug.Log("Awake");
            isSDKVesrionAvailable = false;
            audioManager = MonoSingleton<GameManager>.Instance.AudioManager;

            if (vungleController != null)
            {
                Debug.Log("Add events to vungle video");
                vungleController.OnAdClosedEvent += StopShowAd;
                vungleController.OnAdUnavailableEvent += OnVungleUnavailable;
            }
            // These MoPub events are static and hold the handlers until hOnDestroy removes them.
            MoPubController.OnInterstitialDismissedEvent += StopShowAd;
            MoPubController.OnInterstitialClickedEvent += StopShowAd;
            MoPubController.OnInterstitialFailedEvent += StopShowAd;
        }

        void hOnDestroy()
        {
            if (isMusicOn && MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic)
            {
                MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic = false;
            }

            if (vungleController != null)
            {
                vungleController.OnAdClosedEvent -= StopShowAd;
                vungleController.OnAdUnavailableEvent -= OnVungleUnavailable;
            }
            MoPubController.OnInterstitialDismissedEvent -= StopShowAd;
            MoPubController.OnInterstitialClickedEvent -= StopShowAd;
            MoPubController.OnInterstitialFailedEvent -= StopShowAd;
        }

        void OnApplicationPause(bool isPause)
        {
            Debug.Log("Pause");
            PauseAction(isPause);
        }

        /// <summary>
        /// Losing focus counts as a pause, so both callbacks go through PauseAction.
        /// </summary>
        void OnApplicationFocus(bool isFocus)
        {
            PauseAction(!isFocus);
        }

        private void PauseAction(bool isPause)
        {
            Debug.Log("Pause action");
            if (isPause)
            {
                if (currentState == VideoProcessState.showVungle)
                    VungleAndroid.onPause();
            }
            else
            {
                if (currentState == VideoProcessState.showVungle)
                    VungleAndroid.onResume();

                // Returning to the app while the video was opened counts as the end of watching:
                // the state is reset and the previous menu loaded.
                if (currentState == VideoProcessState.showWalkthrough && youtubeIsPlayingNow)
                {
                    currentState = VideoProcessState.videoDefault;
                    ReturnToLastMenu();
                }
            }
        }

        void OnEnable()
		{
			Debug.Log("Enable");
            hAwake();
			// Only the default state starts the flow, so enabling while an ad or video step is
			// recorded does not restart it.
			if (currentState == VideoProcessState.videoDefault)
			{
                isMusicOn = !MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic;
                if (isMusicOn)
                {
                    MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic = true;
                }

                if (!MonoSingleton<GameManager>.Instance.bIsAdsEnabled)
                {
                    ShowWalkthroughVideo(MonoSingleton<GameManager>.Instance.CurrentVideoIndex);
                    return;
                }
                else
                {
                    ShowVungleVideoIfNeed();
                }
			}
            wasReturnTransition = false;
		}

		void OnDisable()
		{
            hOnDestroy();
		}
		
		private void ShowVungleVideoIfNeed()
		{
            if (vungleController != null)
            {
                Debug.Log("Start play vungle video");
                currentState = VideoProcessState.showVungle;
                vungleController.PlayVungleVideo();
            }
            else
            {
                Debug.Log("Try show mopub");
                currentState = VideoProcessState.showMopub;
                MoPubController.ShowInterstitialAd();
            }
		}

        /// <summary>
        /// Vungle reported no ad, so the MoPub interstitial is tried. Its dismiss, click or failure
        /// events then reach the video through StopShowAd.
        /// </summary>
        private void OnVungleUnavailable()
        {
            Debug.Log("Vungle video unavailable");
            currentState = VideoProcessState.showMopub;
            MoPubController.ShowInterstitialAd();
        }

        /// <summary>
        /// Ad close, click and failure events all come here, so the video opens whether or not an
        /// ad was seen.
        /// </summary>
        public void StopShowAd()
        {
            Debug.Log("Stop ad");
            ShowWalkthroughVideo(MonoSingleton<GameManager>.Instance.CurrentVideoIndex);
        }
		
		private void ShowWalkthroughVideo(int levelVideoIndex)
		{
            Debug.Log("Show walkthrough video");
            currentState = VideoProcessState.showWalkthrough;
            youtubeIsPlayingNow = true;
            // The URL is the YouTube prefix plus the kVideoURL entry at levelVideoIndex, so
            // CurrentVideoIndex must be a valid index into that array.
            Application.OpenURL(GameConstants.kYouTubePrefix + GameConstants.kVideoURL[levelVideoIndex]);
		}

        private void OnWalkthroughVideoStop()
        {
            OnWalkthroughVideoStop(null);
        }

		private void OnWalkthroughVideoStop(JSONObject result)
		{
            Debug.Log("Stop walk video");
            youtubeIsPlayingNow = false;
            currentState = VideoProcessState.videoDefault;
            ReturnToLastMenu();
		}

        /// <summary>
        /// Unmutes if needed, then goes to the WatchVideo entry of lastTransition, through
        /// GameMenuController or by loading that scene.
        /// </summary>
        public void ReturnToLastMenu()
        {
            Debug.Log("Return to last menu");
            if (isMusicOn && MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic)
            {
                MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic = false;
            }

            currentState = VideoProcessState.videoDefault;

            if (MonoSingleton<GameManager>.Instance.GameMenuController != null)
            {
                Debug.Log("GameManager.Instance.GameMenuController != null");
                Debug.Log(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_WatchVideo]);
                MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_WatchVideo]);
            }
            else
            {
                Debug.Log("GameManager.Instance.GameMenuController == null");
                Application.LoadLevel(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_WatchVideo]);
            }
        }

        private void Update()
        {
        }
    }
}
