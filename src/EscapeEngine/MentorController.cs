/*
 * Drives a mentor panel that shows instruction text in parts, split on "<tc>". A click on the
 * continue button or the lock screen moves to the next part. On the last part the button, label
 * and lock screen are all deactivated, so no further clicks advance the text. Static methods route
 * calls to the one instance that Start caches, and ShowMentor and HideMentor keep _isMentorActive
 * matched to the object's active state.
 */
namespace EscapeEngine
{
    using UnityEngine;

  
    
    public class MentorController : MonoBehaviour 
    {
        private static MentorController _mentorController;
        [SerializeField] private UILabel mentorTextLabel;
        [SerializeField] private MentorContinueButton continueButton;
        [SerializeField] private MentorContinueLabel continueLabel;
        [SerializeField] private MentorLockScreen lockScreen;
        [SerializeField] private bool ActivateMentorOnStart;
        [SerializeField] private string StartMentorInstruction;
        
        private string[] _instructions;
        private bool _isMentorActive;
        /// <summary>
        /// Index of the part currently shown in _instructions. Each click raises it with no upper
        /// limit, and SwitchToTextPart ignores values past the end.
        /// </summary>
        private int _currentTextPathIndex = 0;

        /// <summary>
        /// Cached when the panel starts, else found by tag on first use (FindGameObjectWithTag
        /// only sees active objects). After that, calls still work while it is hidden.
        /// </summary>
        private static MentorController mentorController
        {
            get
            {
                if (_mentorController == null)
                {
                    GameObject mentorPanel =GameObject.FindGameObjectWithTag(TagConstants.kMentorPanel);
                    _mentorController = mentorPanel.GetComponent<MentorController>();
                }

                return _mentorController;
            }
        }

        public static void ShowGameMentor()
        {
            mentorController.ShowMentor();
        }

        public static void ShowGameMentor(string instructionText)
        {
            mentorController.ShowMentor(instructionText);
        }

        public static void HideGameMentor()
        {
            mentorController.HideMentor();
        }

        public static void ShowInstruction(string instructionText)
        {
            mentorController.ShowInstructionText(instructionText);
        }

        /// <summary>
        /// Start runs only on an active object, so _isMentorActive starts as true. This lets the
        /// HideMentor call below pass its early-return check and actually hide the panel.
        /// </summary>
        void Start () 
        {
            _mentorController = this;
            _isMentorActive = this.gameObject.activeSelf;
            continueButton.OnMentorContinueButtonClickEvent += HandleOnMentorContinueButtonClickEvent;
            lockScreen.OnMentorLockScreenClickEvent += HandleOnMentorLockScreenClickEvent;
            
            if (ActivateMentorOnStart)
            {
                ShowMentor(StartMentorInstruction);
            }
            else
            {
                HideMentor();
            }
        }

        /// <summary>
        /// Removes both handlers so the button and lock screen keep no reference to this destroyed
        /// controller.
        /// </summary>
        private void OnDestroy()
        {
            lockScreen.OnMentorLockScreenClickEvent -= HandleOnMentorLockScreenClickEvent;
            
            continueButton.OnMentorContinueButtonClickEvent -= HandleOnMentorContinueButtonClickEvent;
        }

        private void HandleOnMentorLockScreenClickEvent(MentorLockScreen sender)
        {
            _currentTextPathIndex++;
            SwitchToTextPart(_currentTextPathIndex);
        }

        private void HandleOnMentorContinueButtonClickEvent(MentorContinueButton sender)
        {
            _currentTextPathIndex++;
            SwitchToTextPart(_currentTextPathIndex);
        }

        public void ShowMentor(string instructionText)
        {
            // A hidden panel is activated before the text is set, and an already visible one only
            // has its text replaced.
            if (_isMentorActive)
            {
                ShowInstructionText(instructionText);
            }
            else
            {
                ShowMentor();
                ShowInstructionText(instructionText);
            }
        }

        public void ShowMentor()
        {
            if (_isMentorActive)
            {
                return;
            }
            
            _isMentorActive = true;
            gameObject.SetActive(true);
        }

        public void HideMentor()
        {
            if (!_isMentorActive)
            {
                return;
            }
            
            _isMentorActive = false;
            
            gameObject.SetActive(false);
        }

        public void ShowInstructionText(string instructionText)
        {
            // The index is reset here, so each new instruction starts from its first part.
            _currentTextPathIndex = 0;

            string[] separatingStrings = { "<tc>" };
            // RemoveEmptyEntries drops empty parts, so "Find key<tc><tc>Open door" gives two
            // parts. An empty string gives none, and the label then keeps its old text.
            _instructions = instructionText.Split(separatingStrings, System.StringSplitOptions.RemoveEmptyEntries);

            SwitchToTextPart(_currentTextPathIndex);
        }

        /// <summary>
        /// With parts "A" and "B", index 0 shows "A" and turns the controls on. One click moves to
        /// index 1, which is the last part, so "B" is shown and the controls are turned off.
        /// </summary>
        private void SwitchToTextPart(int textPartIndex)
        {
            if (textPartIndex < _instructions.Length)
            {
                mentorTextLabel.text = _instructions[textPartIndex];
                if (textPartIndex == _instructions.Length - 1)
                {
                    continueButton.Deactivate();
                    continueLabel.Deactivate();
                    lockScreen.Deactivate();
                }
                else
                {
                    continueButton.Activate();
                    continueLabel.Activate();
                    lockScreen.Activate();
                }
            }
        }
    }

}
