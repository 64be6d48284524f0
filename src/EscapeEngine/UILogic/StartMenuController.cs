/*
 * Drives the start menu. When the scene starts, it clears the active pack and level to -1, sets
 * the transition state to MainMenu and stores StartMenu under the bonus entry of GameManager's
 * lastTransition table. Each button handler plays the tap sound, may store an entry in that table,
 * and then loads another scene by name. On Android, the Escape key quits the app.
 */
using System;
using EscapeEngine.UILogic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace EscapeEngine.UILogic
{
	public class StartMenuController : MonoBehaviour
	{
		private void Start()
		{
			// Setting both indices to -1 leaves no pack or level selected while this menu is
			// showing.
			MonoSingleton<PackConfigManager>.Instance.ActualPackIndex = -1;
			MonoSingleton<PackConfigManager>.Instance.ActualLevelIndex = -1;
			MonoSingleton<GameManager>.Instance.SwitchToGameTransitionState(GameTransitionState.MainMenu);
			
			MonoSingleton<GameManager>.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "StartMenu";
		}
		
		private void Update()
		{
			// The platform check limits quitting to Android, where Escape is the back key.
			if (Application.platform == RuntimePlatform.Android && UnityEngine.Input.GetKeyDown (KeyCode.Escape))
			{
				Application.Quit();
			}
		}

		
		public void OnPlayButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			// Walks the packs from the last index down, so the highest-numbered open pack becomes
			// active. For example, with three packs where 0 and 1 are open, index 1 is chosen. If
			// no pack is open, ActualPackIndex is left unchanged.
			for (int i = MonoSingleton<PackConfigManager>.Instance.GetPacksCount() - 1; i >= 0; i--)
			{
				GamePack currentPack = MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(i);
				if (currentPack.IsPackOpen)
				{
					MonoSingleton<PackConfigManager>.Instance.ActualPackIndex = i;
					break;
				}
			}
			Application.LoadLevel("SelectLevelMenu");
		}
		
		
		public void OnBonusButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");

			MonoSingleton<GameManager>.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "StartMenu";

			Application.LoadLevel("BonusMenu");
		}
		
		
		public void OnMoreGamesButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");

			// Uses its own transition key, separate from the bonus entry written by the other
			// handlers.
			MonoSingleton<GameManager>.Instance.lastTransition [TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
			
			Application.LoadLevel("MoreGamesMenu");
		}
		
		
		public void OnOptionsButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");


			// Unlike the other buttons, this one stores no lastTransition entry before loading its
			// scene.
			Application.LoadLevel("OptionsMenu");
		}
	}
}
