/*
 * Reacts to a tap on a walkthrough entry according to the state reported by the
 * WalkthroughsUIController on the same GameObject. A free-open entry leads to the bonus menu and a
 * closed one does nothing. Any other state stores the entry's level index as the video to play,
 * then checks the internet before going to the video menu. Each navigation uses the GameManager's
 * menu controller for an in-scene transition when one exists, and a full scene load otherwise.
 */
using System;
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class WalkthroughsUIClickController : MonoBehaviour
    {
        // Link to outside item
        [SerializeField]
        private AlertUIController alert;

        // Object properties
        private int index = -1;
        
        // Properties
        public int CurrentLevelIndex
        {
            get { return index; }
            set { index = value; }
        }

        // Methods
        private void OnClick()
        {
            MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
            if (MonoSingleton<GameManager>.Instance.GameMenuController != null)
            {
                // GetComponent needs a WalkthroughsUIController on this same GameObject.
                if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() 
                    == UIWalkthroughsState.walkthroughs_OpenFree)
                {
                    MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition("BonusMenu");
                }
                else if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() 
                    != UIWalkthroughsState.walkthroughs_Close)
                {
                    MonoSingleton<GameManager>.Instance.CurrentVideoIndex = index;
                    MonoSingleton<GameManager>.Instance.IsInternetAvailable(IsInternetAction, NotInternetAction);
                }
            }
            else
            {
                if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() 
                    == UIWalkthroughsState.walkthroughs_OpenFree)
                {
                    Application.LoadLevel("BonusMenu");
                }
                else if (gameObject.GetComponent<WalkthroughsUIController>().GetWalkthroughsState() 
                    != UIWalkthroughsState.walkthroughs_Close)
                {
                    MonoSingleton<GameManager>.Instance.CurrentVideoIndex = index;
                    MonoSingleton<GameManager>.Instance.IsInternetAvailable(IsInternetAction, NotInternetAction);
                }
            }
        }
        private void IsInternetAction()
        {
            if (MonoSingleton<GameManager>.Instance.GameMenuController != null)
            {
                // Records the walkthroughs menu as where the video menu should return to, before
                // navigating away.
                MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "WalkthroughsMenu";
                MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition("WatchVideoMenu");
            }
            else
            {
                MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "WalkthroughsMenu";
                Application.LoadLevel("WatchVideoMenu");
            } 
        }
        private void NotInternetAction()
        {
            Debug.Log("Start");
            // The alert link is optional. Without it, a failed connection check has no visible
            // effect.
            if (alert != null)
            {
                alert.SetAlertState(UIMiniMenuState.state_InternetError);
            }
        }
    }
}
