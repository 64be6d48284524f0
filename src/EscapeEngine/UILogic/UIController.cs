/*
 * Sets the manual height of the UIRoot on the same GameObject during Awake, using the screen's
 * height-to-width ratio. Screens near 16:10 or 16:9 get a layout height of 1136, and all others
 * get 1024.
 */
using EscapeEngine;
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIController : MonoBehaviour
    {
        [SerializeField]
        private UIAtlas[] refAtlases;
        void Awake()
        {
            UIRoot uiRoot = GetComponent<UIRoot>();
            // Casting the enum gives its numeric value, 1024 or 1136. GetComponent needs a UIRoot
            // on this GameObject.
            uiRoot.manualHeight = (int)AspectRatio;
        }
        
        #region Aspect ratio
        private static class DeviceScreeAspectRatio
        {
            public const float _4x3 = 4f / 3f;
            public const float _16x10 = 16f / 10f;
            public const float _16x9 = 16f / 9f;
            public const float _15x9 = 15f / 9f;
        }
        private enum DeviceScreeHeight
        {
            iPhone4 = 960,
            iPhone5 = 1136,         // 16x9
            iPad2 = 1024,
            iPadRetina = 2048
        };
        private enum UIScreenHeight
        {
            Default = 1024,
            iPhone5 = 1136,
        };
        private UIScreenHeight AspectRatio
        {
            get
            {
                // The tolerance is 5% (20/400 = 0.05) of each target ratio. For 4:3 the band runs
                // from about 1.267 to 1.4, with both ends excluded.
                float deltaDivider = 20f / 400f;
                // This is height over width. A 640x1136 portrait screen gives 1.775, which lies
                // inside the 16:9 band of about 1.689 to 1.867, so iPhone5 (1136) is returned. A
                // landscape screen gives a value below 1 and falls through to Default.
                float realRatio = (float)Screen.height / (float)Screen.width;

                if(realRatio < DeviceScreeAspectRatio._4x3 + DeviceScreeAspectRatio._4x3 * deltaDivider
                    && realRatio > DeviceScreeAspectRatio._4x3 - DeviceScreeAspectRatio._4x3 * deltaDivider)
                {
                    return UIScreenHeight.Default;
                }
                else if (realRatio < DeviceScreeAspectRatio._16x10 + DeviceScreeAspectRatio._16x10 * deltaDivider
                    && realRatio > DeviceScreeAspectRatio._16x10 - DeviceScreeAspectRatio._16x10 * deltaDivider)
                {
                    return UIScreenHeight.iPhone5;
                }
                else if (realRatio < DeviceScreeAspectRatio._16x9 + DeviceScreeAspectRatio._16x9 * deltaDivider
                    && realRatio > DeviceScreeAspectRatio._16x9 - DeviceScreeAspectRatio._16x9 * deltaDivider)
                {
                    return UIScreenHeight.iPhone5;
                }

                return UIScreenHeight.Default;
            }
        }
        #endregion
    }
}
