// Plain stand-in for the NGUI widgets the scripts use: they hold what the scripts set (sprite names,
// texts, colours, sizes) and draw nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width;
    public int height;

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
        FixedSize
    }

    public Scaling scalingStyle;
    public int manualHeight;
    public int minimumHeight;
    public int maximumHeight;
}

public class UIAtlas : MonoBehaviour
{
}
