/*
 * Drives one purchase alert popup through a small state machine. SetAlertState fills the icon,
 * caption and texts for the purchased, error, loading and no-internet states, shows the popup and
 * raises the shared blackout with this popup as its parent. The close state lowers the blackout
 * and hides the popup. OnClick lets a tap close the popup only from the result states, so the
 * loading state stays until code changes it.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class AlertUIController : MonoBehaviour
    {
        private const string strSignPurchased = "icon_correct";
        private const string strSignError = "icon_error";

        /// <summary>
        /// Chooses the success message, so set it before calling SetAlertState with the purchased
        /// state.
        /// </summary>
        public PurchaseIDType purchaseType;
        [SerializeField]
        private UISprite signMask;
        [SerializeField]
        private UILabel resultCaption;
        [SerializeField]
        private UILabel resultText;
        [SerializeField]
        private UILabel processText;
        [SerializeField]
        private UIPanel alertPanel;
        [SerializeField]
        private UISprite background;

        /// <summary>
        /// Last state passed to SetAlertState; OnClick reads it to decide whether a tap may close
        /// the popup.
        /// </summary>
        UIMiniMenuState menuState = UIMiniMenuState.state_Close;

        public void SetAlertState(UIMiniMenuState newState)
        {
            menuState = newState;

            switch (menuState)
            {
                case UIMiniMenuState.state_Purchased:
                    signMask.spriteName = strSignPurchased;
                    signMask.enabled = true;
                    resultCaption.text = "Purchase Successful";
                    // Channels are written as 0-255 values divided by 255 because Color takes
                    // floats from 0 to 1; for example, 62/255 is about 0.24.
                    resultCaption.color = new Color(62f / 255f, 204f / 255f, 29f / 255f);
                    resultCaption.enabled = true;
                    // A purchase type not listed here leaves resultText with whatever text it had
                    // before.
                    if (purchaseType == PurchaseIDType.Pack1)
                        resultText.text = "You just bought bonus pack 1";
                    else if (purchaseType == PurchaseIDType.Pack2)
                        resultText.text = "You just bought bonus pack 2";
                    else if (purchaseType == PurchaseIDType.RemoveAds)
                        resultText.text = "Remove Ads purchased";
                    else if (purchaseType == PurchaseIDType.AllPacks)
                        resultText.text = "All bonuses was purchased";

                    resultText.enabled = true;
                    processText.gameObject.SetActive(false);

                    gameObject.SetActive(true);
                    // Each visible state adds one to BlackoutController's counter and Close
                    // removes one, so the blackout stays on while any other popup still holds it.
                    BlackoutController.SetEnableBlackout(true, gameObject);
                    break;

                case UIMiniMenuState.state_Error:
                    signMask.spriteName = strSignError;
                    signMask.enabled = true;
                    resultCaption.text = "Something went wrong";
                    resultCaption.color = new Color(255f / 255f, 77f / 255f, 77f / 255f);
                    resultCaption.enabled = true;
                    resultText.text = "Purchase cancelled";
                    resultText.enabled = true;
                    processText.gameObject.SetActive(false);

                    gameObject.SetActive(true);
                    BlackoutController.SetEnableBlackout(true, gameObject);
                    break;

                case UIMiniMenuState.state_Loading:
                    signMask.enabled = false;
                    resultCaption.enabled = false;
                    resultText.enabled = false;
                    processText.text = "Loading...";
                    processText.gameObject.SetActive(true);

                    gameObject.SetActive(true);
                    BlackoutController.SetEnableBlackout(true, gameObject);
                    break;

                case UIMiniMenuState.state_InternetError:
                    signMask.spriteName = strSignError;
                    signMask.enabled = true;
                    resultCaption.text = "Internet is not available";
                    resultCaption.color = new Color(255f / 255f, 77f / 255f, 77f / 255f);
                    resultCaption.enabled = true;
                    resultText.text = "Check connection";
                    resultText.enabled = true;
                    processText.gameObject.SetActive(false);

                    gameObject.SetActive(true);
                    BlackoutController.SetEnableBlackout(true, gameObject);
                    break;

                case UIMiniMenuState.state_Close:
                    // The single-argument overload only lowers the counter and does not move the
                    // blackout.
                    BlackoutController.SetEnableBlackout(false);
                    gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Unity message sent when the popup is clicked; taps in the Loading and Close states are
        /// ignored.
        /// </summary>
        void OnClick()
        {
            if (menuState == UIMiniMenuState.state_Purchased
                || menuState == UIMiniMenuState.state_Error
                || menuState == UIMiniMenuState.state_InternetError)
            {
                SetAlertState(UIMiniMenuState.state_Close);
            }
        }
    }
}
