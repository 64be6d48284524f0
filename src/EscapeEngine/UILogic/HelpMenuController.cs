/*
 * Runs a help screen that offers to watch a video or close it. The watch button plays a tap sound
 * and asks GameManager to check connectivity, which continues to StartWatchVideo when online or
 * shows an internet-error alert otherwise. The watch and close paths both act through the in-scene
 * game menu controller when one exists, and otherwise load a whole scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Boomlagoon.JSON;
using CustomPromotion;


namespace EscapeEngine.UILogic
{
	public class HelpMenuController : MonoBehaviour
	{
		[SerializeField] AlertUIController alert;



		void Start() {}


		void Update()
		{
			// On the Windows player, Escape acts like the Later button.
			if(Application.platform == RuntimePlatform.WindowsPlayer && Input.GetKeyDown(KeyCode.Escape))
				this.OnLaterButtonClick();
		}


		public	void OnWatchButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			MonoSingleton<GameManager>.Instance.IsInternetAvailable(this.StartWatchVideo, this.NotInternet);
		}


		void StartWatchVideo()
		{
			// Records the full-list index of the current pack and level as CurrentVideoIndex
			// before leaving this menu.
			MonoSingleton<GameManager>.Instance.CurrentVideoIndex = MonoSingleton<PackConfigManager>.Instance.GetFullIndex(MonoSingleton<PackConfigManager>.Instance.ActualPackIndex, MonoSingleton<PackConfigManager>.Instance.ActualLevelIndex);

			// Both branches store HelpMenu as the origin of the watch-video transition, so only
			// the way of leaving differs.
			if(MonoSingleton<GameManager>.Instance.GameMenuController != null)
			{
				MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "HelpMenu";
				
				MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition("WatchVideoMenu");
			}
			else
			{
				MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_WatchVideo] = "HelpMenu";
				
				SceneManager.LoadScene("WatchVideoMenu");
			}
		}


		void NotInternet()
		{
			if(this.alert != null)
				this.alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}


		public	void OnLaterButtonClick()
		{
			// Clears the video index to -1 before closing, so an index set by a cancelled watch
			// request does not stay behind.
			MonoSingleton<GameManager>.Instance.CurrentVideoIndex = -1;
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");

			if(MonoSingleton<GameManager>.Instance.GameMenuController != null)
				MonoSingleton<GameManager>.Instance.GameMenuController.CloseMenu();
			else
				SceneManager.LoadScene(MonoSingleton<PackConfigManager>.Instance.GetActualLevel().LevelSceneName);
		}


		void WatchVideo()
		{
			MonoSingleton<GameManager>.Instance.PlayVideoWithParameters(0, true, true);
		}


		void VideoStoppedPlaying(JSONObject result)
		{
			Debug.Log("Video is stopped");
		}


		void OnDestroy()
		{
		}
	}
}
