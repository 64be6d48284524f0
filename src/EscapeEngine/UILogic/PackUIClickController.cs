/*
 * Handles a tap on a pack button. A purchased pack opens the level selection scene, and any other
 * pack goes through an internet check and then a store purchase. The purchase type is copied from
 * the linked PackUIController in Start and drives every later branch. Asynchronous callbacks move
 * the alert through its loading, closed, purchased, internet-error and error states. Each
 * successful path unlocks the pack in PackConfigManager and asks the optional bonus menu to
 * refresh.
 */
using System;
using UnityEngine;
using EscapeEngine;
namespace EscapeEngine.UILogic
{
    public class PackUIClickController : MonoBehaviour
    {
        // Link to outside item
        public BonusMenuController bonusMenu;
        public PackUIController pUIController;
        public AlertUIController alert;

        // Object properties
        private PurchaseIDType purchaseType;
        private UIPackState packState;

        // Methods
        private void Start()
        {
            // Read once, so a purchase type set on pUIController after Start is not seen by this
            // component.
            purchaseType = pUIController.purchaseType;
        }
        private void OnClick()
        {
            MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");

            if(pUIController.GetPackState() == UIPackState.pack_Purchased)
            {
                // Only Pack1 and Pack2 set a forced start level: the first level (0) of pack 1 or
                // pack 2. Any other type loads the scene with the index left as it was.
                switch(purchaseType)
                {
                    case PurchaseIDType.Pack1:
                        MonoSingleton<GameManager>.Instance.forcedUIStartLevelIndex 
                            = MonoSingleton<PackConfigManager>.Instance.GetFullIndex(1, 0);
                        break;

                    case PurchaseIDType.Pack2:
                        MonoSingleton<GameManager>.Instance.forcedUIStartLevelIndex 
                            = MonoSingleton<PackConfigManager>.Instance.GetFullIndex(2, 0);
                        break;
                }

                Application.LoadLevel("SelectLevelMenu");
            }
            else
            {
                alert.purchaseType = purchaseType;
                alert.SetAlertState(UIMiniMenuState.state_Loading);
                
                // This check is asynchronous. StartPurchased runs when it succeeds and
                // InternetErrorPurchaseCallback otherwise, and the alert stays in its loading
                // state until one of them changes it.
                MonoSingleton<GameManager>.Instance.IsInternetAvailable(StartPurchased,InternetErrorPurchaseCallback);
            }
        }
        private void StartPurchased()
        {
            // If the store already reports this item as bought, the pack is unlocked without a new
            // purchase.
            if(MonoSingleton<GameManager>.Instance.IsItemPurchased(purchaseType))
            {
                alert.SetAlertState(UIMiniMenuState.state_Close);
                
                MonoSingleton<PackConfigManager>.Instance.UnlockPack(purchaseType);
                if(bonusMenu != null)
                    bonusMenu.CheckSceneState();
            }
            else
            {
                MonoSingleton<GameManager>.Instance.PurchaseHelper.MakePurchase(purchaseType,
                    SuccessPurchaseCallback, ErrorPurchaseCallback, CancelCallback);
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
        private void SuccessPurchaseCallback()
        {
            alert.SetAlertState(UIMiniMenuState.state_Purchased);
            // Marking the pack purchased makes the next OnClick take the level selection path.
            pUIController.SetPackState(UIPackState.pack_Purchased);

            MonoSingleton<PackConfigManager>.Instance.UnlockPack(purchaseType);
            if(bonusMenu != null)
                bonusMenu.CheckSceneState();

            Debug.Log("Seccess purchase in Pack");
        }
        private void ErrorPurchaseCallback()
        {
            Debug.Log("Error purchase in Pack");
            alert.SetAlertState(UIMiniMenuState.state_Error);
        }
    }
}
