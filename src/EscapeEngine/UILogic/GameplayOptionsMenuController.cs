/*
 * Handles the options screen's buttons. Each handler first plays the tap sound through the
 * GameManager's AudioManager. Music and sound then flip their mute flag and raise their event.
 * Back closes the in-level menu when GameManager holds one, and otherwise loads the StartMenu
 * scene.
 */
using System;
using UnityEngine;

namespace EscapeEngine.UILogic
{
    /// <summary>
    /// The options screen and the in-level options panel: music and sound toggles, and back.
    /// </summary>
    public class GameplayOptionsMenuController : MonoBehaviour
    {
        public event Action eventOnMusicChange;
        public event Action eventOnSoundChange;

        public void OnMusicButtonClick()
        {
            AudioManager audioManager = MonoSingleton<GameManager>.Instance.AudioManager;
            audioManager.PlaySound("Tap the screen");
            audioManager.MuteMusic = !audioManager.MuteMusic;
            // An event with no subscribers is null, so it is raised only after this check.
            if (eventOnMusicChange != null)
                eventOnMusicChange();
        }

        public void OnSoundButtonClick()
        {
            AudioManager audioManager = MonoSingleton<GameManager>.Instance.AudioManager;
            audioManager.PlaySound("Tap the screen");
            audioManager.MuteSFX = !audioManager.MuteSFX;
            if (eventOnSoundChange != null)
                eventOnSoundChange();
        }

        public void OnBackButtonClick()
        {
            MonoSingleton<GameManager>.Instance.AudioManager.PlaySound("Tap the screen");
            // InGameMenuController registers itself here in Awake and clears the slot in
            // OnDestroy; when this is null, back loads the StartMenu scene instead.
            if (MonoSingleton<GameManager>.Instance.GameMenuController != null)
                MonoSingleton<GameManager>.Instance.GameMenuController.CloseMenu();
            else
                Application.LoadLevel("StartMenu");
        }
    }
}
