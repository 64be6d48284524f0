// Plain stand-in for the NGUI widgets the scripts use: they hold what the scripts set (sprite names,
// texts, colours, sizes) and draw nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public GameObject anchorTarget;

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        anchorTarget = go;
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UIPanel : UIRect
{
    public void Update()
    {
    }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect,
        FixedSize
    }

    public Scaling scalingStyle;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}

public class UIAtlas : MonoBehaviour
{
}
