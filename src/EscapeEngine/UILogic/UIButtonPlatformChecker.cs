/*
 * In Awake, hides its own GameObject when marked as a bonus button, which is the default type, so
 * only btn_MoreGames buttons stay active.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIButtonPlatformChecker : MonoBehaviour
    {
        public enum UIButtonType
        {
            btn_MoreGames,
            btn_Bonus
        }

        public UIButtonType currentButtonType = UIButtonType.btn_Bonus;

        void Awake()
        {
            if (currentButtonType == UIButtonType.btn_Bonus)
            {
                gameObject.SetActive(false);                
            }
        }
    }
}
