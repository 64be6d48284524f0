using UnityEngine;

namespace EscapeEngine.UILogic
{
    /// <summary>
    /// The in-level menu overlay. While it lives it is GameManager.GameMenuController. Its panels are
    /// named like the menu scenes they stand for; a transition to a name with no panel leaves the
    /// level by loading that scene.
    /// </summary>
    public class InGameMenuController : MonoBehaviour
    {
        [SerializeField]
        public GameObject[] menuPanels = new GameObject[0];
        [SerializeField]
        public GameObject rateMePanel;

        private void Awake()
        {
            MonoSingleton<GameManager>.Instance.GameMenuController = this;
        }

        private void OnDestroy()
        {
            if (MonoSingleton<GameManager>.Instance.GameMenuController == this)
                MonoSingleton<GameManager>.Instance.GameMenuController = null;
        }

        public void MakeTransition(string menuName)
        {
            GameObject target = System.Array.Find(menuPanels, panel => panel.name == menuName);
            if (target == null)
            {
                Application.LoadLevel(menuName);
                return;
            }
            foreach (GameObject panel in menuPanels)
                panel.SetActive(panel == target);
        }

        /// <summary>
        /// Hides every panel, back to play.
        /// </summary>
        public void CloseMenu()
        {
            foreach (GameObject panel in menuPanels)
                panel.SetActive(false);
        }

        /// <summary>
        /// Hides the rate-me panel that the level shows by itself.
        /// </summary>
        public void CloseRateMeMenu()
        {
            if (rateMePanel != null)
                rateMePanel.SetActive(false);
        }
    }
}
