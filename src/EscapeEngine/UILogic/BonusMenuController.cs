using UnityEngine;

namespace EscapeEngine.UILogic
{
/// <summary>
/// Bonus screen controller.
/// </summary>
public class BonusMenuController : MonoBehaviour {
	
		
		[SerializeField]
		private AlertUIController alert;
		[SerializeField]
		private PackUIController pack1Item;
		[SerializeField]
		private PackUIController pack2Item;
		[SerializeField]
		private AllInPackageUIController allInPackage;
		[SerializeField]
		private UILabel adButtonLabel;
		
		
		
		private GameManager _gameManager; 
		
		// Use this for initialization
		void Start () 
		{
			_gameManager = MonoSingleton<GameManager>.Instance;
			// Restore results arrive through this event, not through the restore call itself. The
			// handler is removed in OnDestroy.
			_gameManager.PurchaseHelper.OnRestoreEvent += StartRestore;

			CheckSceneState();
		}

		void OnDestroy()
		{
			// Equals(null) also catches a Unity object that is already destroyed but not a C#
			// null, e.g. a singleton torn down first on scene unload.
			if(_gameManager != null && !_gameManager.Equals(null))
			{
				_gameManager.PurchaseHelper.OnRestoreEvent -= StartRestore;
			}
		}
		// Update is called once per frame
		void Update () 
		{	
			// On Android the hardware back button reports as KeyCode.Escape.
			if( (Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Escape))
			{
				OnBackButtonClick();
			}
		}
		
		/// <summary>
		/// Checks the scene state depend from the saved values. And shows the scene with corrrect buttons state
		/// </summary>
		public void CheckSceneState()
		{
			//Check the packs state 
			if(MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(1).IsPackOpen)
			{
				pack1Item.SetPackState(UIPackState.pack_Purchased);
			}
			else
			{
				pack1Item.SetPackState(UIPackState.pack_Lock);
			}
			
			if(MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(2).IsPackOpen)
			{
				pack2Item.SetPackState(UIPackState.pack_Purchased);
			}
			else
			{
				pack2Item.SetPackState(UIPackState.pack_Lock);
			}
			
			//Check the all in package state 
			if(MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(1).IsPackOpen 
				&& MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(2).IsPackOpen
				&& MonoSingleton<GameManager>.Instance.bIsAdsEnabled == false)
			{
				allInPackage.SetAllInPackageState(UIPackageInState.packageIn_Purchased);
			}
			else
			{
				allInPackage.SetAllInPackageState(UIPackageInState.packageIn_Lock);
			}
			
			
			//Remove Ad Button State Initialization
			if(MonoSingleton<GameManager>.Instance.bIsAdsEnabled == true)
			{
				// The ad label is optional; without it only the pack states are refreshed.
				if(adButtonLabel!=null)
					adButtonLabel.text = "Remove Ads";
			}
			else
			{
				if(adButtonLabel!=null)
					adButtonLabel.text = "Ads Removed";
			}
		}
		
		
		
		/// <summary>
		/// Called when [user presses back button ---->][load previous menu screen]
		/// </summary>
		public void OnBackButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			if(MonoSingleton<GameManager>.Instance.GameMenuController != null)
			{
				// Returns to whatever menu was stored for the bonus transition, through
				// GameMenuController when present and otherwise by loading the scene of that name.
				MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
			}
			else
			{
				Application.LoadLevel(MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
			}
		}
		
		/// <summary>
		/// Called when [user presses more games button][load more games menu screen]
		/// </summary>
		public void OnMoreGamesButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			if(MonoSingleton<GameManager>.Instance.GameMenuController != null)
			{
				MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition("MoreGamesMenu");
			}
			else
			{
				Application.LoadLevel("MoreGamesMenu");
			}	
		}
		
		/// <summary>
		/// Called when [user presses walkthroughs button on bonus menu screen][load walkthroughs menu screen]
		/// </summary>
		public void OnWalkthroughsButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			if(MonoSingleton<GameManager>.Instance.GameMenuController != null)
			{
				// Stores this menu as the return target before leaving, so Back on the
				// walkthroughs screen comes here.
				MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "BonusMenu";
				MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition("WalkthroughsMenu");
			}
			else
			{
				MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "BonusMenu";
				Application.LoadLevel("WalkthroughsMenu");
			}
		}
		
		/// <summary>
		/// Called when [user presses button to remove ads] [show and lock popup screen]
		/// </summary>
		public void OnRemoveAdsButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			// If ads are already off, the buttons are only refreshed and no purchase flow starts.
			if(MonoSingleton<GameManager>.Instance.bIsAdsEnabled==false)
			{
				CheckSceneState();
				return;
			}	
			
			alert.purchaseType = PurchaseIDType.RemoveAds;
			// The loading alert stays up until a later callback (close, error, purchased or
			// internet error) replaces it.
			alert.SetAlertState(UIMiniMenuState.state_Loading);
			
			MonoSingleton<GameManager>.Instance.IsInternetAvailable(StartRemoveAdPurchase, InternetErrorPurchaseCallback);
			//Check internet
		}
		
		/// <summary>
		/// Called when [user presses restore in-app purchases button] [show and lock popup screen]
		/// </summary>
		public void OnRestoreButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			
			alert.SetAlertState(UIMiniMenuState.state_Loading);
			// Only the internet check happens here. The result reaches StartRestore through
			// OnRestoreEvent.
			MonoSingleton<GameManager>.Instance.IsInternetAvailable(MonoSingleton<GameManager>.Instance.PurchaseHelper.RestorePurchases, InternetErrorPurchaseCallback);
			
			//Check internet
		}
		
		
		/// <summary>
		/// Internets the error purchase callback.
		/// </summary>
		private void InternetErrorPurchaseCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}
		
		/// <summary>
		/// Called when [user presses rate us button on bonus menu screen][load rate us menu screen]
		/// </summary>
		public void OnRateNowButtonClick()
		{
			MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
			if(MonoSingleton<GameManager>.Instance.GameMenuController != null)
			{
				MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Rate] = "BonusMenu";
				MonoSingleton<GameManager>.Instance.GameMenuController.MakeTransition("RateMenu");
			}
			else
			{
				MonoSingleton<GameManager>.Instance.lastTransition[TransitionMenuType.transition_Rate] = "BonusMenu";
				Application.LoadLevel("RateMenu");
			}
		}
		
		
        /// <summary>
        //  [Ad Removing]
        /// </summary>
		private void StartRemoveAdPurchase()
		{
			// An item that is already owned turns ads off without a new purchase.
			if(MonoSingleton<GameManager>.Instance.IsItemPurchased(PurchaseIDType.RemoveAds))
			{
				alert.SetAlertState(UIMiniMenuState.state_Close);
				MonoSingleton<GameManager>.Instance.bIsAdsEnabled = false;
				CheckSceneState();
			}
			else
			{
				MonoSingleton<GameManager>.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.RemoveAds, SuccessRemoveAdPurchase, ErrorRemoveAdPurchase, CancelCallback);
			}
		}
		
		/// <summary>
		/// Cancels the callback of purchase process
		/// </summary>
		private void CancelCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_Close);
		}
		
		/// <summary>
		/// Success Remove Ad Purchase
		/// </summary>
		private void SuccessRemoveAdPurchase()
		{
			alert.SetAlertState(UIMiniMenuState.state_Purchased);
			
			MonoSingleton<GameManager>.Instance.bIsAdsEnabled = false;
			CheckSceneState();
			
		}
		
		/// <summary>
		/// Error in  Remove Ad Purchase
		/// </summary>
		private void ErrorRemoveAdPurchase()
		{
			alert.SetAlertState(UIMiniMenuState.state_Error);
		}
		
		private void StartRestore(bool restored)
		{
			Debug.Log("restored ? " + restored);
			if(!restored)
			{
				// A failed restore shows the error and still refreshes the buttons from the saved
				// state.
				alert.SetAlertState(UIMiniMenuState.state_Error);
				Debug.Log("restored failed ");
				CheckSceneState();
			}
			else
			{
				 // Every item is checked against all three IDs. Only items with a purchase count
				 // above zero unlock anything.
				 foreach (PurchasableItem pi in MonoSingleton<GameManager>.Instance.PurchaseHelper.GetAllPurchaseItems()) 
				{
						if(MonoSingleton<GameManager>.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.Pack1) == pi.Id
							&& Unibiller.GetPurchaseCount (pi.Id) > 0)
						{
							MonoSingleton<PackConfigManager>.Instance.UnlockPack(1);
						}
					
						if(MonoSingleton<GameManager>.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.Pack2) == pi.Id
							&&  Unibiller.GetPurchaseCount (pi.Id) > 0)
						{
							MonoSingleton<PackConfigManager>.Instance.UnlockPack(2);
						}	
						
						if(MonoSingleton<GameManager>.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.RemoveAds) == pi.Id
							&&  Unibiller.GetPurchaseCount (pi.Id) > 0)
						{
							MonoSingleton<GameManager>.Instance.bIsAdsEnabled = false;
						}
				
				 }
				
				// The UI refresh runs 0.4 s later and is invoked by name, so renaming StopRestore
				// breaks the call without a compile error.
				Invoke("StopRestore",0.4f);
			}
		}
		
		private void StopRestore()
		{
			Debug.Log("After restore Change UI ");
			alert.SetAlertState(UIMiniMenuState.state_Close);
			CheckSceneState();
		}
	}
}
