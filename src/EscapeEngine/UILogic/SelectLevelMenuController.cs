/*
 * Runs the level select screen. It sets up the carousel of level prefabs and shows or hides the
 * left and right arrows to match the carousel's start index. The back, bonus and more-games
 * buttons go to their scenes, and the bonus and more-games buttons first record SelectLevelMenu as
 * the place to return to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


namespace EscapeEngine.UILogic
{
	public class SelectLevelMenuController : MonoBehaviour 
	{
		public SelectLevelPrefabsController					levelUIController;

		public GameObject									leftButton;
		public GameObject									rightButton;

		

		void Start()
		{
			// Start is called directly so the carousel's start index is set before CheckButtons
			// reads it. The wasInit guard stops Unity's own later Start call from repeating the
			// setup.
			this.levelUIController.Start();
			this.CheckButtons();

			MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Bonus]		= "StartMenu";
		}


		void CheckButtons()
		{
			if(this.levelUIController.StartPrefabIndex == 0)
				this.leftButton.SetActive(false);
			else
				this.leftButton.SetActive(true);
			
			// The carousel shows three levels at a time. With 10 levels, the right arrow hides
			// once the start index reaches 7, because the last window is levels 7 to 9.
			if(this.levelUIController.StartPrefabIndex >= MonoSingleton<PackConfigManager>.Instance.GetFullLevelList().Count - 3)
				this.rightButton.SetActive(false);
			else
				this.rightButton.SetActive(true);
		}


		void		Update()
		{
			if(Application.platform == RuntimePlatform.WindowsPlayer && Input.GetKeyDown(KeyCode.Escape))
				this.OnBackButtonClick();
		}


		public	void OnBackButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");		
			
			Debug.Log("Load start menu");
			Application.LoadLevel("StartMenu");
		}


		public	void OnBonusMenuClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			
			MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Bonus]		= "SelectLevelMenu";
			Application.LoadLevel("BonusMenu");
		}


		public	void OnMoreGamesButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			
			MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid]		= "SelectLevelMenu";
			Application.LoadLevel("MoreGamesMenu");
		}


		public	void OnLeftButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			
			if(this.levelUIController != null)
			{
				// With animation on, the start index changes at once while the slide is still
				// running, so CheckButtons updates the arrows immediately.
				this.levelUIController.MovePrefabsToSide(this.levelUIController.StartPrefabIndex - 1, false);
				this.CheckButtons();
			}
		}


		public	void OnRightButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			
			if(this.levelUIController != null)
			{
				this.levelUIController.MovePrefabsToSide(this.levelUIController.StartPrefabIndex + 1, true);
				this.CheckButtons();
			}
		}
	}
}
