/*
 * Shows whether the all-in-one bundle is owned by swapping the ribbon sprite and moving the ribbon
 * and caption up or down. Start picks the state from the same test the click controller uses:
 * packs 1 and 2 open and ads off. The click controller calls SetAllInPackageState again after a
 * successful purchase.
 */
using UnityEngine;
using EscapeEngine;

namespace EscapeEngine.UILogic
{
	public class AllInPackageUIController : MonoBehaviour 
	{
		[SerializeField] public UISprite ribbon;
		[SerializeField] public UILabel caption;
		
		private const string strRibbonOpen = "ribbon_purchased";
		private const string strRibbonClose = "ribbon_orange";
		
		/// <summary>
		/// These are local Y values: purchased puts the ribbon at -75 and the caption at -10,
		/// locked puts them at -88 and 6. Only Y changes; X and Z keep their scene values.
		/// </summary>
		private int openYRibbonPosition = -75;
		private int lockYRibbonPosition = -88;
		
		private int openYCaptionPosition = -10;
		private int lockYCaptionPosition = 6;
		private UIPackageInState packageInState;
		
		void Start () 
		{
			if ((MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(1).IsPackOpen) &&
			    (MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(2).IsPackOpen) &&
			    (MonoSingleton<GameManager>.Instance.bIsAdsEnabled == false))
			{
				SetAllInPackageState(UIPackageInState.packageIn_Purchased);
			}
			else
			{
				SetAllInPackageState(UIPackageInState.packageIn_Lock);
			}
		}
		
		public void SetAllInPackageState(UIPackageInState newState)
		{
			packageInState = newState;
			// Any other state value is still stored and returned by GetPackageInState, but it
			// leaves the sprite and positions as they were.
			switch (newState)
			{
			case UIPackageInState.packageIn_Lock:
				ribbon.spriteName = strRibbonClose;
				Vector3 ribbonLocalPosition = ribbon.transform.localPosition;
				ribbonLocalPosition.y = lockYRibbonPosition;
				ribbon.transform.localPosition = ribbonLocalPosition;
				
				Vector3 captionPosition = caption.transform.localPosition;
				captionPosition.y = lockYCaptionPosition;
				caption.transform.localPosition = captionPosition;
				break;
			case UIPackageInState.packageIn_Purchased:
				ribbon.spriteName = strRibbonOpen;
				Vector3 ribbonLocal = ribbon.transform.localPosition;
				ribbonLocal.y = openYRibbonPosition;
				ribbon.transform.localPosition = ribbonLocal;
				
				Vector3 captionPos = caption.transform.localPosition;
				captionPos.y = openYCaptionPosition;
				caption.transform.localPosition = captionPos;
				break;
			}
		}
		
		public UIPackageInState GetPackageInState()
		{
			return packageInState;
		}
		
		public void SetCaption(string strCaption)
		{
			caption.text = strCaption;
		}
	}
}
