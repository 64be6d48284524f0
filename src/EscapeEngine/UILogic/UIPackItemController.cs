/*
 * Displays one pack entry and opens its levels when tapped. SetItemState stores the open and
 * complete flags, then sets the ribbon sprite, the cross sprite, and the circle mask's sprite and
 * alpha to match. Awake applies the closed look before any caller sets the real state. A tap
 * checks the pack's open state in PackConfigManager rather than the local flag, records the pack
 * index as the current pack, and loads the level selection scene.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIPackItemController : MonoBehaviour
    {
        // Link to outside gameObject
        public UISprite ribbonSprite;
        public UILabel packNameLabel;
        public UISprite ribbonCloseCrossSprite;
        public UISprite circleMaskSprite;
        public UISprite gameImageSprite;

        // Item properties
        private bool isOpen;
        private bool isComplete;
        private int packIndex;

        // Text settings
        private string txtOpenRibbonSpriteName = "ribbon_open";
        private string txtCloseRibbonSpriteName = "ribbon_close";

        private string txtCircleMaskCompleteSpriteName = "circle_mask_complete";
        private string txtCircleMaskOpenSpriteName = "circle_mask_open";

        // Properties
        public int PackIndex 
        { 
            get { return packIndex; }
            set { packIndex = value; }
        }

        // Methods
        void Awake()
        {
            SetItemState(false, false);
        }
        public void OnClick()
        {
            // Locked packs ignore the tap. The check reads PackConfigManager's data for packIndex,
            // so it holds even if SetItemState was given a different open flag.
            if(!MonoSingleton<PackConfigManager>.Instance.GetPackByIndex(packIndex).IsPackOpen)
                return;

            // Set before the scene load, so the chosen pack is already recorded when the level
            // selection scene starts.
            MonoSingleton<PackConfigManager>.Instance.ActualPackIndex = packIndex;

            Application.LoadLevel("SelectLevelMenu");
        }
        public string PackName
        {
            get { return packNameLabel.text; }
            set { packNameLabel.text = value; }
        }
        public void SetItemState(bool bIsOpen, bool bIsComplete)
        {
            this.isOpen = bIsOpen;
            this.isComplete = bIsComplete;

            if (isOpen)
            {
                ribbonSprite.spriteName = txtOpenRibbonSpriteName;
                ribbonCloseCrossSprite.enabled = false;

                if (isComplete == true)
                {
                    circleMaskSprite.spriteName = txtCircleMaskCompleteSpriteName;
                    circleMaskSprite.alpha = 1f;
                }
                else
                {
                    circleMaskSprite.spriteName = txtCircleMaskOpenSpriteName;
                    // Mask opacity shows the state: 1 for complete, 0.4 for open but incomplete,
                    // and 0.1 for closed.
                    circleMaskSprite.alpha = 0.4f;
                }
            }
            else
            {
                ribbonSprite.spriteName = txtCloseRibbonSpriteName;
                ribbonCloseCrossSprite.enabled = true;

                // A closed pack shows the open mask at low opacity whatever bIsComplete is. The
                // flag is still stored and returned by IsPackComplete.
                circleMaskSprite.spriteName = txtCircleMaskOpenSpriteName;
                circleMaskSprite.alpha = 0.1f;
            }
        }
        public bool IsPackOpen()
        {
            return isOpen;
        }
        public bool IsPackComplete()
        {
            return isComplete;
        }
    }
}
