/*
 * In Awake, configures the NGUI root on the same GameObject for a 960×640 design. It picks a fixed
 * virtual height either from both screen dimensions or from the width alone. It then updates the
 * start panel once so the panel reflects the new scale.
 */
using UnityEngine;

public class UIProportionController : MonoBehaviour
{
    const float baseWidth = 960.0f;
    const float baseHeight = 640.0f;

    public enum ResolutionType
    {
        resolutionByWidthHeight,
        resolutionByWidthOnly
    }

    public ResolutionType currentUIResolution = ResolutionType.resolutionByWidthHeight;

    public UIPanel  startPanel      =   null;

    void Awake()
    {
        UIRoot uiroot = gameObject.GetComponent<UIRoot>();

        uiroot.scalingStyle = UIRoot.Scaling.FixedSize;
        if (currentUIResolution == ResolutionType.resolutionByWidthHeight)
        {
            SetResolutionByWidthHeight(uiroot);
        }
        else
        {
            SetResolutionByWidthOnly(uiroot);
        }

        if(startPanel != null)
        {
            startPanel.Update();
        }
    }

    void SetResolutionByWidthHeight(UIRoot rt)
    {
        rt.scalingStyle = UIRoot.Scaling.FixedSize;
        rt.manualHeight = (int)baseHeight;
        rt.maximumHeight = (int)baseHeight;
        rt.minimumHeight = (int)baseHeight;

        // 960/640 is 1.5, so narrower screens get a taller virtual height that fits the full 960
        // width. For example, 1024×768 gives 768/1024·960 = 720.
        if (((float)Screen.width / (float)Screen.height) < 1.5f)
        {
            float fHeightScaled = (Screen.height / (float)Screen.width) * baseWidth;

            rt.manualHeight = (int)fHeightScaled;
        }
    }

    void SetResolutionByWidthOnly(UIRoot rt)
    {
        // This uses the display's current resolution instead of the window size, and always sets
        // the height. For example, 1920×1080 gives 1080/1920·960 = 540.
        float fHeightScaled = (Screen.currentResolution.height / (float)Screen.currentResolution.width) * baseWidth;

        rt.manualHeight = (int)fHeightScaled;
    }
}
