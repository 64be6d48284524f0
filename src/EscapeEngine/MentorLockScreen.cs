/*
 * Raises its event when NGUI sends OnClick, which MentorController uses to advance the text.
 * Activate and Deactivate show or hide the whole GameObject, not just its collider.
 */
namespace EscapeEngine{
using UnityEngine;

public class MentorLockScreen : MonoBehaviour 
{
    public delegate void OnMentorLockScreenClick(MentorLockScreen sender);
    
    public event OnMentorLockScreenClick OnMentorLockScreenClickEvent;

    private GameObject _gameObject;

    public bool IsActive
    {
        get
        {
            return _gameObject.activeSelf;
        }
    }

    private void Awake()
    {
        // Activate and Deactivate use this reference, so they need Awake to have run first.
        _gameObject = gameObject;
    }

    public void Activate()
    {
        _gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        _gameObject.SetActive(false);
    }
    
    void OnClick()
    {
        if (OnMentorLockScreenClickEvent != null)
        {
            OnMentorLockScreenClickEvent(this);
        }
    }
}

}
