/*
 * The win screen's exit button, or the Android back key, plays the tap sound and loads the
 * MoreGamesMenu scene.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class WinGameMenuController : MonoBehaviour
	{
		// Update is called once per frame
		void Update () 
		{
			if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Escape))
			{
				this.OnExitButtonClick();
			}
		}
		
		public void OnExitButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			Application.LoadLevel("MoreGamesMenu");
		}
	}
}
