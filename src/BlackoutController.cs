using System;
using UnityEngine;

/*
 * This class was created for correct working of 2 blackout in popups in game.
 * Example: PauseMenu and AchievementsMenu
 * Without it, when you open first menu and open second, and close second menu, 
 * then first menu will invisible until you open / close him
 */
public static class BlackoutController
{
    /// <summary>
    /// Number of open popups that want the dim background. The sprite is shown while this is above
    /// zero.
    /// </summary>
    private static int _blackoutCounter = 0;

    private static UISprite _blackoutSprite = null;
    private static UISprite BlackoutSprite {
        get {
            // Rebuilt when never created or when its object has been destroyed, since destroyed
            // Unity objects compare equal to null.
            if (_blackoutSprite == null || _blackoutSprite.Equals(null))
            {
                GameObject blackoutObj = GameObject.Instantiate(Resources.Load("UI/BlackoutPanel", typeof(GameObject))) as GameObject;
                _blackoutSprite = blackoutObj.GetComponentInChildren<UISprite>();
                GameObject root = GameObject.Find("UI Root");
                if (root == null)
                    root = UnityEngine.Object.FindObjectOfType<Camera>().gameObject;

                blackoutObj.transform.parent = root.transform.GetChild(0);

                _blackoutSprite.transform.localPosition = Vector3.zero;
                blackoutObj.transform.localPosition = Vector3.zero;
                // Zero offsets on every side stretch the sprite over the whole root.
                _blackoutSprite.SetAnchor(root, 0, 0, 0, 0);
            }

            return _blackoutSprite;
        }
    }

    public static void SetEnableBlackout(bool enabled)
    {
        if(enabled)
        {
            _blackoutCounter++;
        }
        else
        {
            _blackoutCounter--;
        }
        SetActiveBlackoutIfNeed();
    }

    public static void SetEnableBlackout(bool enabled, GameObject parentObject)
    {
        // The sprite moves under the most recently opened popup and is not moved back when that
        // popup closes.
        if(!BlackoutSprite.gameObject.transform.parent.Equals(parentObject.transform))
        {
            BlackoutSprite.gameObject.transform.parent = parentObject.transform;
        }

        SetEnableBlackout(enabled);
    }

    private static void SetActiveBlackoutIfNeed()
    {
        if(_blackoutCounter > 0) {
            BlackoutSprite.enabled = true;
        }
        else {
            // Clamps extra closes at zero so the next open shows the blackout again.
            _blackoutCounter = 0;
            BlackoutSprite.enabled = false;
        }
    }
}
