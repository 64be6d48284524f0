/*
 * Drives the walkthrough list screen. It shows or hides the left and right arrows from the
 * carousel's start index and forwards arrow taps to WalkthroughsPrefabsController. Each menu exit
 * resets GameManager.CurrentVideoIndex to -1, so the carousel's next Init starts from the last
 * completed level. Navigation uses a GameMenuController transition when one exists and otherwise
 * loads the scene by name.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class WalkthroughsMenuController : MonoBehaviour 
	{
		public WalkthroughsPrefabsController walkUIController;
		public GameObject leftButton;
		public GameObject rightButton;
		
		// Use this for initialization
		void Start () 
		{
			CheckButtons();
		}
		
		/// <summary>
		/// Sets the start index and the arrows each time the panel shows, a panel shown again (back
		/// from a video) too.
		/// </summary>
		void OnEnable()
		{
            walkUIController.Init();
			CheckButtons();
		}

		/// <summary>
		/// The right arrow hides once the start index reaches the level count minus 3, the last
		/// start where a window of three still fits. For example, with 10 levels, start 7 hides it.
		/// </summary>
		private void CheckButtons()
		{
			if (walkUIController.StartPrefabIndex == 0)
				leftButton.SetActive(false);
			else
				leftButton.SetActive(true);

			if (walkUIController.StartPrefabIndex >= (MonoSingleton<PackConfigManager>.Instance.GetFullLevelList().Count - 3))
				rightButton.SetActive(false);
			else
				rightButton.SetActive(true);
		}
		
		// Update is called once per frame
		void Update () 
		{
			// On Android the Escape key is the hardware back button, so it does the same as the
			// on-screen back button.
			if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Escape))
			{
				this.OnBackButtonClick();
			}
		}

		public void OnBackButtonClick()
		{
			MonoSingleton<GameManager>.Instance.CurrentVideoIndex = -1;
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			if (MonoSingleton<GameManager>.Instance.GameMenuController != null)
				MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs]);
			else
				Application.LoadLevel(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs]);
		}
		
		public void OnBonusMenuClick()
		{
			MonoSingleton<GameManager>.Instance.CurrentVideoIndex = -1;
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			if (MonoSingleton<GameManager>.Instance.GameMenuController != null)
				MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition("BonusMenu");
			else
				Application.LoadLevel("BonusMenu");
		}
		
		public void OnMoreGamesClick()
		{
			MonoSingleton<GameManager>.Instance.CurrentVideoIndex = -1;
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			if (MonoSingleton<GameManager>.Instance.GameMenuController != null)
			{
				// Records this menu as the return target for the MoreGames transition before
				// leaving.
				MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "WalkthroughsMenu";
				MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition("MoreGamesMenu");
			}
			else
			{
				MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "WalkthroughsMenu";
				Application.LoadLevel("MoreGamesMenu");
			}
		}
		
		public void OnLeftButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
            if (walkUIController != null)
            {
                // MovePrefabsToSide may refuse the move at an edge or while a slide runs.
                // CheckButtons then reads whatever start index resulted.
                this.walkUIController.MovePrefabsToSide(walkUIController.StartPrefabIndex - 1, false);
				CheckButtons();
            }
		}
		
		public void OnRightButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
            if (walkUIController != null)
            {
                this.walkUIController.MovePrefabsToSide(walkUIController.StartPrefabIndex + 1, true);
				CheckButtons();
            }
		}
	}
}
