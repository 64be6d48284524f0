using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// On-screen frame-rate counter drawn with IMGUI, either as a plain label or as a draggable window.
/// </summary>
[AddComponentMenu("Utilities/HUDFPS")]
public class FPSCalculator : MonoBehaviour
{
    #region Parameters

    Color color = Color.white;
    string sFPS = "";

    public Rect startRect = new Rect(10, 10, 75, 50);
    // The rect the window is initially displayed at.

    public bool updateColor = true; // Do you want the color to change if the FPS gets low
    public bool allowDrag = true; // Do you want to allow the dragging of the FPS window
    public float frequency = 0.5f; // The update frequency of the fps
    public int nbDecimal = 1; // How many decimal do you want to display
    public Vector2 uiRelativePos;
    public bool DrawWindow;

    #endregion

    #region Unity methods

    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    GUIStyle style;

    void Start()
    {
        // uiRelativePos is a fraction of the screen. For example (0.5, 0) puts the top-left corner
        // at mid-width on the top edge.
        startRect.x = Screen.width * uiRelativePos.x;
        startRect.y = Screen.height * uiRelativePos.y;
        StartCoroutine(FPS());
    }
    void Update()
    {
        // Sums per-frame rates scaled by timeScale, so the value is a mean of instant rates and
        // reads 0 while timeScale is 0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
    }
    IEnumerator FPS()
    {
        while (true)
        {
            yield return new WaitForSeconds(frequency);

            float fps = accum / frames;
            // Decimals are clamped to 0–10 for the format string. For example "f1" gives "58.3".
            sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));

            // Green at 30 or above, red above 10, yellow at 10 or below.
            color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);

            accum = 0.0F;
            frames = 0;
        }
    }

    void OnGUI()
    {
        if (style == null)
        {
            // Built on the first OnGUI call because GUI.skin is only usable inside OnGUI.
            style = new GUIStyle(GUI.skin.label);
            style.normal.textColor = Color.white;
            style.alignment = TextAnchor.MiddleCenter;
        }

        GUI.color = updateColor ? color : Color.white;
        if (DrawWindow)
        {
            startRect = GUI.Window(0, startRect, DoMyWindow, "");
        }
        else
        {
            GUI.Label(startRect, sFPS + " FPS", style);
        }
    }
    void DoMyWindow(int windowID)
    {
        GUI.Label(new Rect(0, 0, startRect.width, startRect.height), sFPS + " FPS", style);
        // The drag area is larger than the window, so the whole window acts as a handle.
        if (allowDrag) GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
    }


    #endregion
}
