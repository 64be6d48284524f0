using UnityEngine;

namespace EscapeEngine.UILogic
{
    /// <summary>
    /// The level's panel with the rate-me offer; WasRate is set once the player has opened the store.
    /// </summary>
    public class UIGamePlayPanelControllerWithRate : MonoBehaviour
    {
        public static bool WasRate;
    }
}
