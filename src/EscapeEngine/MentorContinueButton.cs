namespace EscapeEngine
{
    using UnityEngine;
    
    /// <summary>
    /// Raises its event on NGUI's OnClick. Activate and Deactivate toggle the collider, which is
    /// fetched in Awake.
    /// </summary>
    public class MentorContinueButton : MonoBehaviour
    {
        public delegate void OnMentorContinueButtonClick(MentorContinueButton sender);
        public event OnMentorContinueButtonClick OnMentorContinueButtonClickEvent;
            
        private Collider _collider;
        
        void Awake () 
        {
            _collider = gameObject.GetComponent<Collider>();
        }

        private void OnClick()
        {
            if (OnMentorContinueButtonClickEvent != null)
            {
                OnMentorContinueButtonClickEvent(this);
            }
        }
        
        public void Activate()
        {
            _collider.enabled = true;
        }

        public void Deactivate()
        {
            _collider.enabled = false;
        }
    }
}
