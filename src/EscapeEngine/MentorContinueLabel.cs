namespace EscapeEngine
{
    using UnityEngine;

    /// <summary>
    /// The "continue" caption of the mentor panel; Activate and Deactivate show and hide its object.
    /// </summary>
    public class MentorContinueLabel : MonoBehaviour
    {
        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
