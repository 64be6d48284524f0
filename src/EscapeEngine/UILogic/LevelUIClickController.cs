/*
 * Handles a tap on one level button: plays the tap sound, then sends a locked level to the bonus
 * scene, or opens the level when its state is anything other than locked or closed.
 */
using UnityEngine;
using EscapeEngine.UILogic;

namespace EscapeEngine.UILogic
{
	public class LevelUIClickController : MonoBehaviour
	{
		/// <summary>
		/// Starts at -1 until CurrentLevelIndex is set. It is passed unchanged as a flat index to
		/// both PackConfigManager setters.
		/// </summary>
		private int index = -1 ;

		public int CurrentLevelIndex
		{
			get{ return index ;}
			set{ index = value;}
		}

		void OnClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");

			if(this.gameObject.GetComponent<LevelUIController>().GetLevelState() == UILevelState.level_Lock)
			{
				MonoSingleton<GameManager>.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "SelectLevelMenu";

				Application.LoadLevel("BonusMenu");
				return;
			}
			// A closed level falls through here, so the tap sound is its only effect.
			if (this.gameObject.GetComponent<LevelUIController>().GetLevelState() != UILevelState.level_Close)
			{
				MonoSingleton<PackConfigManager>.Instance.SetActualPackByFullIndex(index);
				MonoSingleton<PackConfigManager>.Instance.SetActualIndexByFull(index);

				GameObject.Instantiate (Resources.Load (GameConstants.LoadingPrefabName, typeof(GameObject)));

				MonoSingleton<GameManager>.Instance.SwitchToGameTransitionState(GameTransitionState.fromStartMenu);
				// GetActualLevel reads the pack and level chosen by the two setters above, so it
				// must run after them.
				Application.LoadLevel(MonoSingleton<PackConfigManager>.Instance.GetActualLevel().LevelSceneName);
			}
		}
	}
}
