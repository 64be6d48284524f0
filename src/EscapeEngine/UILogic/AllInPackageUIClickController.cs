/*
 * Handles taps on the all-in-one bundle button. If the packs at index 1 and 2 are open and ads are
 * off, it refreshes the bonus menu and loads the SelectLevelMenu scene. Otherwise it shows a
 * loading alert and checks the connection through GameManager. It then either restores the bundle
 * from items already owned or starts a store purchase, whose callbacks set the alert, the ribbon
 * and the unlocks.
 */
using UnityEngine;
using Boomlagoon.JSON;
using EscapeEngine;

namespace EscapeEngine.UILogic
{
	public class AllInPackageUIClickController : MonoBehaviour
	{
		public BonusMenuController bonusMenu;
		public AllInPackageUIController allIntUIController;
		public AlertUIController alert;

		private UIPackageInState packageState;

		void OnClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			
			if (IsAllPurchase())
			{
				if (bonusMenu != null)
					bonusMenu.CheckSceneState();
				
				Application.LoadLevel("SelectLevelMenu");
				
				return;
			}
			
			alert.purchaseType = PurchaseIDType.AllPacks;
			alert.SetAlertState(UIMiniMenuState.state_Loading);
			// The purchase flow goes on in callbacks: StartPurchase runs when the connection check
			// succeeds and InternetErrorPurchaseCallback when it fails. The alert stays in its
			// loading state until one of them changes it.
			MonoSingleton<GameManager>.Instance.IsInternetAvailable(StartPurchase, InternetErrorPurchaseCallback);
		}
		
		private bool IsAllPurchase()
		{
			if ((MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(1).IsPackOpen) &&
			    (MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(2).IsPackOpen) &&
			    (MonoSingleton<GameManager>.Instance.bIsAdsEnabled == false))
			{
				return true;
			}
			
			return false;
		}
		
		private void StartPurchase()
		{
			// && binds tighter than ||, so this is true when Pack1, Pack2 and RemoveAds are all
			// owned, or when AllPacks alone is owned. Either way the content is unlocked locally
			// without a new store call.
			if ((MonoSingleton<GameManager>.Instance.IsItemPurchased(PurchaseIDType.Pack1)) &&
			    (MonoSingleton<GameManager>.Instance.IsItemPurchased(PurchaseIDType.Pack2)) &&
			    (MonoSingleton<GameManager>.Instance.IsItemPurchased(PurchaseIDType.RemoveAds)) || 
			    (MonoSingleton<GameManager>.Instance.IsItemPurchased(PurchaseIDType.AllPacks)) )
			{
				alert.SetAlertState(UIMiniMenuState.state_Close);
				
				MonoSingleton<PackConfigManager>.Instance.UnlockPack(1);
				MonoSingleton<PackConfigManager>.Instance.UnlockPack(2);
				MonoSingleton<GameManager>.Instance.bIsAdsEnabled = false;
				if (bonusMenu != null)
					bonusMenu.CheckSceneState();
			}
			else
			{
				MonoSingleton<GameManager>.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.AllPacks,SuccessPurchase, ErrorPurchase, CancelCallback);
			}
		}
		
		private void CancelCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_Close);
		}
		
		private void InternetErrorPurchaseCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}
		
		/// <summary>
		/// Unlike the restore branch in StartPurchase, this also switches the bundle ribbon to
		/// purchased.
		/// </summary>
		private void SuccessPurchase()
		{
			alert.purchaseType = PurchaseIDType.AllPacks;	
			alert.SetAlertState(UIMiniMenuState.state_Purchased);			
			allIntUIController.SetAllInPackageState(UIPackageInState.packageIn_Purchased);	
			
			MonoSingleton<PackConfigManager>.Instance.UnlockPack(1);
			MonoSingleton<PackConfigManager>.Instance.UnlockPack(2);
			MonoSingleton<GameManager>.Instance.bIsAdsEnabled = false;
			if (bonusMenu != null)
				bonusMenu.CheckSceneState();
		}
		
		private void ErrorPurchase()
		{
			alert.SetAlertState(UIMiniMenuState.state_Error);
		}
	}
}
