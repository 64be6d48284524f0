/*
 * Drives a rate-the-app screen. The rate button checks connectivity, then mutes music, opens the
 * store page for the current platform and flags the rating as done. The skip button returns to the
 * destination stored in lastTransition for the rate transition. isMusic records whether music was
 * playing before muting, so the pause and focus callbacks can unmute it when the app returns.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using CustomPromotion;


namespace EscapeEngine.UILogic
{
	public class RateMenuController : MonoBehaviour
	{
		[SerializeField] AlertUIController alert;
		
		UniRate rate;
		bool isMusic;



		void		Update()
		{
			if(Application.platform == RuntimePlatform.WindowsPlayer && Input.GetKeyDown(KeyCode.Escape))
				this.OnSkipButtonClick();
		}


		void		OnApplicationPause(bool isPause)
		{
			// Music is unmuted only when isMusic is true, so a mute the player had already set
			// stays in place.
			if(isPause == false && isMusic)
				MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic				= false;
		}


		void		OnApplicationFocus(bool isFocus)
		{
			if(isFocus == true && isMusic)
				MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic				= false;
		}


		public	void OnRateButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			MonoSingleton<GameManager>.Instance.IsInternetAvailable(this.StartRate, this.NotInternet);
		}

		
		void		StartRate()
		{
			this.isMusic			= !MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic;
			
			if(!MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic)
				MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic				= true;
			
			// On a platform not listed here no page opens, but WasRate is still set below.
			switch(GameConstants.CurrentPlatform)
			{
				case CustomPromotion.Settings.Platform.Android:
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.elretra.escapequest");
				break;
				case CustomPromotion.Settings.Platform.Amazon:
				Application.OpenURL("amzn://apps/android?p=com.elretra.escapequest");
				break;
				case CustomPromotion.Settings.Platform.IOs:
				Application.OpenURL("https://itunes.apple.com/us/app/escape-quest/id887395304?l=et&ls=1&mt=8");
				break;
			}

			UIGamePlayPanelControllerWithRate.WasRate	= true;
		}


		void		NotInternet()
		{
			if(this.alert != null)
				this.alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}


		public	void OnSkipButtonClick()
		{
			this.DestroyRateMeObject();
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");

			if(MonoSingleton<GameManager>.Instance.GameMenuController != null)
			{
				// The stored value picks the exit. The close-action constant closes the menu, and
				// RateMeInScene closes only the rate panel. Any other string is used as a menu
				// name to transition to, or as a scene to load when there is no game menu
				// controller.
				if(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Rate].Equals(GameConstants.RateMeCloseAction))
					MonoSingleton<GameManager>.Instance.GameMenuController.CloseMenu();
				else if(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Rate].Equals("RateMeInScene"))
					MonoSingleton<GameManager>.Instance.GameMenuController.CloseRateMeMenu();
				else
					MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Rate]);
			}
			else
				Application.LoadLevel(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Rate]);
		}


		void		OnDestroy()
		{
		}


		void		DestroyRateMeObject()
		{
		}
	}
}
