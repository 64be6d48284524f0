/*
 * Shows a bonus pack tile as either locked or purchased. Start sets the frame image at prefab
 * size, asks PackConfigManager whether the matching pack is open, and passes the answer to
 * SetPackState. SetPackState swaps the ribbon sprite, moves the ribbon and caption to heights set
 * for each state, and rewrites the caption text. PackConfigManager.Instance must exist by the time
 * Start runs.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class PackUIController : MonoBehaviour
    {
		const string 		strRibbonOpen			=	"ribbon_purchased";
		const string 		strRibbonClose			=	"ribbon_blue";
		
		
		#region	controls
		
		[SerializeField] public	UISprite							levelImage				=	null;
		[SerializeField] public UISprite							ribbon					=	null;
		[SerializeField] public UILabel								caption					=	null;
		
		#endregion	//		controls

		/// <summary>
		/// Pack1 maps to pack index 1. Start treats any other value as pack index 2, and the
		/// caption text calls it pack 2.
		/// </summary>
		public	PurchaseIDType						purchaseType;

		/// <summary>
		/// Holds the enum's zero value until Start calls SetPackState.
		/// </summary>
		UIPackState							packState;
		
		/// <summary>
		/// These are local y offsets for the ribbon and caption. Only y is changed, so x and z keep
		/// their prefab values.
		/// </summary>
		int									openYRibbonPosition		=	-75;
		int									lockYRibbonPosition		=	-88;
		int									openYCaptionPosition	=	 -12;
		int									lockYCaptionPosition	=	 4;

		void		Start()
		{
			SetBackgroundImage("door_frame", true);

			if(purchaseType == PurchaseIDType.Pack1)
			{
				if(PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen)
				{
					SetPackState(UIPackState.pack_Purchased);
				}
				else
				{
					SetPackState(UIPackState.pack_Lock);
				}
			}
			else
			{
				if(PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen)
				{
					SetPackState(UIPackState.pack_Purchased);
				}
				else
				{
					SetPackState(UIPackState.pack_Lock);
				}
			}

		}
		
		public void		SetPackState(UIPackState newState)
		{
			packState	=	newState;
			switch(newState)
			{
			case UIPackState.pack_Lock:
				ribbon.spriteName			=	strRibbonClose;
				// These locals are scoped to the whole switch block, so the purchased case assigns
				// them without declaring them again.
				Vector3 tempRibbonVector	=	ribbon.transform.localPosition;
				tempRibbonVector.y			=	lockYRibbonPosition;
				ribbon.transform.localPosition	=	tempRibbonVector;

				Vector3 tempCaptionVector	=	caption.transform.localPosition;
				tempCaptionVector.y			=	lockYCaptionPosition;
				caption.transform.localPosition	=	tempCaptionVector;

				caption.text				= purchaseType == PurchaseIDType.Pack1 ? "UNLOCK BONUS PACK 1" : "UNLOCK BONUS PACK 2";
				break;
			case UIPackState.pack_Purchased:
				ribbon.spriteName			=	strRibbonOpen;
				tempRibbonVector			=	ribbon.transform.localPosition;
				tempRibbonVector.y			=	openYRibbonPosition;
				ribbon.transform.localPosition	=	tempRibbonVector;

				tempCaptionVector			=	caption.transform.localPosition;
				tempCaptionVector.y			=	openYCaptionPosition;
				caption.transform.localPosition	=	tempCaptionVector;

				caption.text				=	purchaseType == PurchaseIDType.Pack1 ? "PURCHASED BONUS PACK 1" : "PURCHASED BONUS PACK 2";
				break;
			}
		}

		public UIPackState		GetPackState()
		{
			return	packState;
		}
		/// <summary>
		/// SetPackState overwrites the caption on every state change, so text set here lasts only
		/// until the next SetPackState call.
		/// </summary>
		public void		SetCaption(string strCaption)
		{
			caption.text	=	strCaption;
		}
		public	void	SetBackgroundImage(string imgAtlasName, bool bSizeAsInPrefab)
		{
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
