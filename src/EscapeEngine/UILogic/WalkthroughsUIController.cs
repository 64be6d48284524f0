/*
 * Sets how a walkthrough tile looks, based on one of four states. SetWalkthroughsState stores the
 * state and, in one step, sets the mask overlay, its sign sprite, an extra sign, the ribbon sprite
 * and the image tint. GetWalkthroughsState returns the stored state, and the caption and
 * background image are set on their own. Every sprite field must be assigned, because each state
 * case writes to all of them.
 */
using UnityEngine;



namespace EscapeEngine.UILogic
{
    public class WalkthroughsUIController : MonoBehaviour
    {
		const string 		strLockSignMask			=	"sign_lock";
		const string 		strCompleteSignMask		=	"sign_complete";
		const string 		strRibbonComplete		=	"ribbon_green";
		const string 		strRibbonOpen			=	"ribbon_blue";
		const string 		strRibbonClose			=	"ribbon_gray";

		
		#region	controls
		
		[SerializeField] public	UISprite							maskSprite				=	null;
		[SerializeField] public	UISprite							maskSignSprite			=	null;
		[SerializeField] public	UISprite							additionalSign			=	null;
		[SerializeField] public	UISprite							levelImage				=	null;
		[SerializeField] public	UISprite							ribbon					=	null;
		[SerializeField] public	UILabel								caption					=	null;
		
		#endregion	//		controls
		
		/// <summary>
		/// Holds the enum's zero value until SetWalkthroughsState is first called.
		/// </summary>
		UIWalkthroughsState					walkthroughsState;

		/// <summary>
		/// The RGB values are byte values divided by 255, and alpha 0.6 keeps the mask partly
		/// transparent. lockColor below is built the same way.
		/// </summary>
		Color								completeColor			=	new Color(
				10.0f	/	255.0f,
				53.0f	/	255.0f,
				0.0f	/	255.0f,
				0.6f);
		Color								lockColor				=	new Color(
				66.0f	/	255.0f,
				23.0f	/	255.0f,
				23.0f	/	255.0f,
				0.6f);

		public	void	SetWalkthroughsState(UIWalkthroughsState newState)
		{
			walkthroughsState	=	newState;
			switch(newState)
			{
			case UIWalkthroughsState.walkthroughs_Lock:
				maskSprite.color		=	lockColor;
				maskSprite.enabled		=	true;
				maskSignSprite.spriteName	=	strLockSignMask;
				maskSignSprite.enabled	=	true;
				// The extra sign is hidden only in the locked state, and the other three states
				// show it.
				additionalSign.enabled	=	false;
				ribbon.spriteName		=	strRibbonClose;
				levelImage.color		=	Color.white;
				break;
			case UIWalkthroughsState.walkthroughs_Close:
				maskSprite.enabled		=	false;
				maskSignSprite.enabled	=	false;
				additionalSign.enabled	=	true;
				ribbon.spriteName		=	strRibbonClose;
				// Close and Open differ only in the ribbon sprite and in whether the image is
				// tinted gray.
				levelImage.color		=	Color.gray;
				break;
			case UIWalkthroughsState.walkthroughs_Open:
				maskSprite.enabled		=	false;
				maskSignSprite.enabled	=	false;
				additionalSign.enabled	=	true;
				ribbon.spriteName		=	strRibbonOpen;
				levelImage.color		=	Color.white;
				break;
			case UIWalkthroughsState.walkthroughs_Complete:
				maskSprite.color		=	completeColor;
				maskSprite.enabled		=	true;
				maskSignSprite.spriteName	=	strCompleteSignMask;
				maskSignSprite.enabled	=	true;
				additionalSign.enabled	=	true;
				ribbon.spriteName		=	strRibbonComplete;
				levelImage.color		=	Color.white;
				break;
			}
		}

		public UIWalkthroughsState		GetWalkthroughsState()
		{
			return	walkthroughsState;
		}
		public void		SetCaption(string strCaption)
		{
			caption.text		=	strCaption;
		}
		public	void	SetBackgroundImage(string imgAtlasName, bool bSizeAsInPrefab)
		{
			// The size is read before the sprite swap and restored when bSizeAsInPrefab is true,
			// so a new sprite does not change the tile's prefab dimensions.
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
