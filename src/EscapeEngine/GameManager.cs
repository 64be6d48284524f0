/*
 * A single persistent game manager that builds the purchase, game data, audio and level helpers
 * when it is first initialised. It loads saved user data and applies its mute settings to the
 * audio, sets up promotions and video ads, and, on most platforms, shows a banner after a delay.
 * Game data is saved whenever the app is paused. Callers set the transition state before a scene
 * loads, because level data loads only when that state is fromStartMenu.
 */
using UnityEngine;

namespace EscapeEngine
{
    using System;
    using FBG;
    using Boomlagoon.JSON;
    using System.Collections.Generic;

    public sealed class GameManager : MonoSingleton<GameManager>
    {
        public int forcedUIStartLevelIndex = -1;
        private AudioManager _audioManager;
        private GameDataInformation gameInformation;
        private PurchaseHelper _purchaseHelper;
        private bool needRate;
        public LevelHelper LevelHelper;
        /// <summary>
        /// Seeded in Init with six transition types, each mapped to "StartMenu".
        /// </summary>
        public Dictionary<TransitionMenuType, string> lastTransition;
        
        private int _currentVideoIndex;
        private GameTransitionState _currentTransitionState;
        
        public PurchaseHelper PurchaseHelper
        {
            get
            {
                return _purchaseHelper;
            }
        }
        
        /// <summary>
        /// Reads and writes go directly to gameInformation, so this property works only after Init
        /// has created that object.
        /// </summary>
        public bool bIsAdsEnabled 
        { 
            get 
            {
                return this.gameInformation.IsAdEnable;
            }
            
            set
            {
                this.gameInformation.IsAdEnable = value;
            }
        }
        
        public bool NeedRate
        {
            get
            {
                return this.needRate;
            }

            set
            {
                this.needRate = value;
            }
        }
        
        public int CurrentVideoIndex
        {
            get { return _currentVideoIndex; }
            set { _currentVideoIndex = value; }
        }
        
        public GameTransitionState CurrentTransitionState
        {
            get { return _currentTransitionState; }
        }
        
        public AudioManager AudioManager
        {
            get { return _audioManager; }
        }
        
        private EscapeEngine.UILogic.InGameMenuController inGameMenuController;
        public EscapeEngine.UILogic.InGameMenuController GameMenuController
        {
            get
            {
                return this.inGameMenuController;
            }
            
            set
            {
                this.inGameMenuController = value;
            }
        }

        protected override void Init()
        {
            // Keeps this object and the helpers it owns alive across scene loads, so the setup
            // below runs once per session.
            DontDestroyOnLoad(this.gameObject);
            
            _purchaseHelper = new PurchaseHelper();
            _purchaseHelper.Init();
            
            gameInformation = new GameDataInformation();
            _audioManager = new AudioManager();
            this.LevelHelper = new LevelHelper();
            
            // User data has to load first, because the next lines read MuteMusic and MuteSFX from
            // LevelHelper.LevelSettingsHandler.
            this.LevelHelper.LoadUserData();
            // This sets GameConstants.CurrentPlatform, which PromotionManager.Init receives on the
            // next call, so the two calls must stay in this order.
            SetCurrentPlatform();
            
            CustomPromotion.PromotionManager.Init(GameConstants.CustomPromotionDebugMode, GameConstants.CurrentPlatform);
            new VungleController().InitVungleAd();
            // The second argument is the inverse of the saved music mute, so the "loop1" track
            // plays only when music is not muted.
            _audioManager.SetBackgroundSound("loop1",!this.LevelHelper.LevelSettingsHandler.MuteMusic);
            _audioManager.MuteMusic = this.LevelHelper.LevelSettingsHandler.MuteMusic;
            _audioManager.MuteSFX = this.LevelHelper.LevelSettingsHandler.MuteSFX;
            
            // Dictionary.Add throws on a repeated key, so each transition type can be added only
            // once here.
            lastTransition = new Dictionary<TransitionMenuType, string>();
            lastTransition.Add(TransitionMenuType.transition_Bonus, "StartMenu");
            lastTransition.Add(TransitionMenuType.transition_Rate, "StartMenu");
            lastTransition.Add(TransitionMenuType.transition_HowToPlay, "StartMenu");
            lastTransition.Add(TransitionMenuType.transition_Walkthroughs, "StartMenu");
            lastTransition.Add(TransitionMenuType.transition_WatchVideo, "StartMenu");
            lastTransition.Add(TransitionMenuType.transition_MoreGamesAndroid, "StartMenu");
            // Set to -1 before any video is chosen; callers assign a real index through
            // CurrentVideoIndex.
            _currentVideoIndex = -1;

            // The check reads the platform from the promotion settings, not
            // GameConstants.CurrentPlatform.
            if(CustomPromotion.Settings.CurrentPlatform != CustomPromotion.Settings.Platform.Amazon)
            {
                StartCoroutine(ShowBanner());
            }
        }
        
        private System.Collections.IEnumerator ShowBanner()
        {
            // WaitForSeconds uses scaled time, so a time scale of zero delays the banner.
            yield return new WaitForSeconds(5.0f);
            MoPubController.ShowBanner();
        }

        
        /// <summary>
        /// Converts localID to a store ID for each item and returns true at the first item with
        /// that ID and a purchase count above zero. It returns false if no item matches or the
        /// count is zero.
        /// </summary>
        public bool IsItemPurchased(PurchaseIDType localID)
        {
            foreach(PurchasableItem purchasableItem in this.PurchaseHelper.GetAllPurchaseItems())
            {
                if(this.PurchaseHelper.GetIDFromPurchaseIDType(localID) == purchasableItem.Id
                    &&  Unibiller.GetPurchaseCount(purchasableItem.Id) > 0)
                {
                    return true;
                }
            }

            return false;
        }
        

        /// <summary>
        /// Saves level user data first, then writes the game information file.
        /// </summary>
        public void SaveGameParameters()
        {
            this.LevelHelper.SaveUserData();
            this.gameInformation.WriteFileInformation();
        }

        private void SetCurrentPlatform()
        {
            GameConstants.CurrentPlatform  = CustomPromotion.Settings.Platform.Android;
        }

        /// <summary>
        /// Unity passes true when the app goes to the background and false when it returns, and
        /// only the pause triggers a save.
        /// </summary>
        public void OnApplicationPause(bool isPaused)
        {
            if(isPaused)
            {
                SaveGameParameters();
            }
        }
        
        /// <summary>
        /// Level data loads only when the last state set through SwitchToGameTransitionState is
        /// fromStartMenu, so the state has to be set before the scene load starts.
        /// </summary>
        public void OnLevelWasLoaded()
        {
            if(this.CurrentTransitionState != GameTransitionState.fromStartMenu)
            {
                return;
            }

            this.LevelHelper.LoadLevelData();
        }
        
        
        public void SwitchToGameTransitionState(GameTransitionState state)
        {
            _currentTransitionState = state;
        }
        
        /// <summary>
        /// currentVideoIndex must be within the bounds of GameConstants.kVideoURL. AutoPlay and
        /// AutoClose travel as JSON fields alongside the URL.
        /// </summary>
        public void PlayVideoWithParameters(int currentVideoIndex,bool autoPlay,bool autoClose)
        {
            string url = GameConstants.kVideoURL[currentVideoIndex];
            JSONObject videoParameters = new JSONObject();
            videoParameters.Add("AutoPlay",autoPlay);
            videoParameters.Add("AutoClose",autoClose);
            FBG_YouTube.PlayVideo(url,videoParameters);
        }
        
        /// <summary>
        /// A LAN or carrier data connection calls the success handler, and any other reachability
        /// calls the error handler. Each handler is skipped when it is null, and the handler runs
        /// synchronously before this method returns.
        /// </summary>
        public void IsInternetAvailable(System.Action successCallbackHandler,System.Action errorCallbackHandler)
        {
            switch(Application.internetReachability)
            {
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    if(successCallbackHandler != null) successCallbackHandler();
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    if(successCallbackHandler != null) successCallbackHandler();
                    break;
                default:
                    if(errorCallbackHandler != null) errorCallbackHandler();
                    break;
            }
        }
    }
}
