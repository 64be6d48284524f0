/*
 * Keeps the attached UILabel reading "Music Off" or "Music On" to match the audio manager's mute
 * flag, updating at Start and on each music-change event from the options menu.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class GameplayMusicLabelController : MonoBehaviour
	{

		[SerializeField]
		private GameplayOptionsMenuController optMenuController;
	
		// Use this for initialization
		void Start( )
		{

			optMenuController.eventOnMusicChange += CheckMusicCaption;
			CheckMusicCaption ();
		}
	
		void OnDestroy()
	{
		optMenuController.eventOnMusicChange -= CheckMusicCaption;
	}
	void CheckMusicCaption( )
		{
			if(	MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic)
			{
				gameObject.GetComponent<UILabel>().text = "Music Off"; 
			}
			else
			{
				gameObject.GetComponent<UILabel>().text = "Music On";
			}
		
		}
	}
}
