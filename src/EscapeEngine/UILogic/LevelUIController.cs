/*
 * Sets how one level tile looks, based on a level state. SetLevelState records the state and then
 * updates the mask overlay, its sign sprite, the ribbon sprite and the level image tint together.
 * GetLevelState returns the last state that was set. The caption and the background image are set
 * separately and do not depend on the state.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class LevelUIController : MonoBehaviour
    {
		const string 		strCompleteSignMask		=	"sign_complete";
		const string 		strLockSignMask			=	"sign_lock";

		const string 		strRibbonComplete		=	"ribbon_green";
		const string 		strRibbonOpen			=	"ribbon_blue";
		const string 		strRibbonClose			=	"ribbon_gray";


		#region	controls

		[SerializeField] public	UISprite							maskSprite				=	null;
		[SerializeField] public	UISprite							maskSignSprite			=	null;
		[SerializeField] public	UISprite							levelImage				=	null;
		[SerializeField] public UISprite							ribbon					=	null;
		[SerializeField] public UILabel								caption					=	null;

		#endregion	//		controls

		/// <summary>
		/// The RGB values are byte values divided by 255 to fit Unity's 0–1 range, and alpha 0.6
		/// keeps the mask partly transparent. lockColor below is built the same way.
		/// </summary>
		Color								completeColor			=	new Color(
				10.0f	/	255.0f,
				53.0f	/	255.0f,
				0.0f	/	255.0f,
				0.6f);


		Color								openColor				=	new Color(
				1.0f,
				1.0f,
				1.0f,
				0.5f);


		Color								lockColor			=	new Color(
				66.0f	/	255.0f,
				23.0f	/	255.0f,
				23.0f	/	255.0f,
				0.6f);
		
		/// <summary>
		/// Only SetLevelState changes this, so a tile that never gets a state reports level_Close.
		/// </summary>
		UILevelState						levelState				=	UILevelState.level_Close;
		
		void		Start()
		{
		}
		
		public void		SetLevelState(UILevelState currentLevelState)
		{
			levelState	=	currentLevelState;
			switch(currentLevelState)
			{
			case UILevelState.level_Complete:
				maskSprite.color		=	completeColor;
				maskSprite.enabled		=	true;
				maskSignSprite.spriteName	=	strCompleteSignMask;
				maskSignSprite.enabled	=	true;
				ribbon.spriteName		=	strRibbonComplete;
				levelImage.color		=	Color.white;
				break;
			// Open and Close leave the sign sprite's name unchanged because they hide it, and
			// Complete and Lock set the name again before they show it.
			case UILevelState.level_Open:
				maskSprite.enabled		=	false;
				maskSignSprite.enabled	=	false;
				ribbon.spriteName		=	strRibbonOpen;
				levelImage.color		=	Color.white;
				break;
			case UILevelState.level_Close:
				maskSprite.enabled		=	false;
				maskSprite.color		=	Color.gray;
				maskSignSprite.enabled	=	false;
				ribbon.spriteName		=	strRibbonClose;
				levelImage.color		=	Color.gray;
				break;
			case UILevelState.level_Lock:
				maskSprite.color		=	lockColor;
				maskSprite.enabled		=	true;
				maskSignSprite.spriteName	=	strLockSignMask;
				maskSignSprite.enabled	=	true;
				ribbon.spriteName		=	strRibbonClose;
				levelImage.color		=	Color.white;
				break;
			}
		}
		public UILevelState		GetLevelState()
		{
			return	levelState;
		}
		public void		SetLevelCaption(string strCaption)
		{
			caption.text	=	strCaption;
		}
		public	void	SetBackgroundImage(string imgAtlasName, bool bSizeAsInPrefab)
		{
			// Width and height are read before the sprite swap. When bSizeAsInPrefab is true, any
			// size change caused by the new sprite is undone, so the tile keeps its prefab
			// dimensions.
			int	w	=	levelImage.width;
			int	h	=	levelImage.height;
			levelImage.spriteName	=	imgAtlasName;
			if	(bSizeAsInPrefab)
			{
				levelImage.width	=	w;
				levelImage.height	=	h;
			}
		}
    }
}
