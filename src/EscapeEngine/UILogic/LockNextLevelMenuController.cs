/*
 * Shows a screen whose text depends on whether the pack at index 1 is open, and sends its buttons
 * to the bonus menu or the level select scene.
 */
using UnityEngine;




namespace EscapeEngine.UILogic
{
	public class LockNextLevelMenuController : MonoBehaviour
	{
		[SerializeField] UILabel mainText;



		private void		OnEnable()
		{
			if(this.mainText == null)
				return;
			
			// The text is chosen on each enable, not once, so it follows the pack state at the
			// moment the menu appears.
			if(MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(1).IsPackOpen == false)
			{
				this.mainText.text				= "Oh, it's you again? Still searching for an exit? There is something really interesting ahead... Unlock first pack to reveal hidden rooms!";
			}
			else
			{
				this.mainText.text				= "That was challenging, wasn't it? Now you are one step away from final solution and unlocking second pack will help you get where you want to be.";
			}
		}


		private void		Update()
		{
			// On the Windows player, Escape acts like the Skip button.
			if(Application.platform == RuntimePlatform.WindowsPlayer && Input.GetKeyDown(KeyCode.Escape))
				this.OnSkipButtonClick();
		}


		public	void OnContinueButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			
			Application.LoadLevel("BonusMenu");
		}


		public	void OnSkipButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			
			Application.LoadLevel("SelectLevelMenu");
		}
	}
}
