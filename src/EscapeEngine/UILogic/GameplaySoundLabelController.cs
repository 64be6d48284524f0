/*
 * Keeps the UILabel on this object showing whether sound effects are muted, refreshing it at Start
 * and on each sound-change event from the options menu, and unsubscribing on destroy.
 */
using UnityEngine;


namespace EscapeEngine.UILogic
{
	public class GameplaySoundLabelController : MonoBehaviour 
	{
		[SerializeField] private GameplayOptionsMenuController		optMenuController;



		private void		Start()
		{
			this.optMenuController.eventOnSoundChange		+= CheckSoundCaption;

			CheckSoundCaption();
		}


		private void		OnDestroy()
		{
			this.optMenuController.eventOnSoundChange		-= CheckSoundCaption;
		}


		private	void		CheckSoundCaption()
		{
			if(MonoSingleton<GameManager>.Instance.AudioManager.MuteSFX == true)
				this.GetComponent<UILabel>().text			= "Sound FX Off";
			else
				this.GetComponent<UILabel>().text			= "Sound FX On";
		}
	}
}
