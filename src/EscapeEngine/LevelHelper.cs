namespace EscapeEngine
{
    using UnityEngine;

    /// <summary>
    /// Loads and saves the user's data: the packs, the profile and, while a level is played, the
    /// level's objects.
    /// </summary>
    public class LevelHelper
    {
        public LevelHelper()
        {
            LevelSettingsHandler = new LevelSettingsHandler();
        }

        public LevelSettingsHandler LevelSettingsHandler { get; private set; }

        public void LoadUserData()
        {
            MonoSingleton<PackConfigManager>.Instance.LoadPacks();
            if (LevelSettingsHandler.ProfileDataExists())
            {
                LevelSettingsHandler.LoadProfileData();
            }
        }

        public void SaveUserData()
        {
            MonoSingleton<PackConfigManager>.Instance.SavePacks();
            LevelSettingsHandler.SaveProfileData();
            if (IsActualLevelLoaded())
            {
                LevelSettingsHandler.SaveMinigameData();
                LevelSettingsHandler.SaveGameplayObjectsData();
                LevelSettingsHandler.SaveInventoryData();
            }
        }

        /// <summary>
        /// Restores the saved objects into the actual level when they were saved for it; entering
        /// another level clears them.
        /// </summary>
        public void LoadLevelData()
        {
            if (!IsActualLevelLoaded())
            {
                return;
            }

            if (LevelSettingsHandler.CanHandleLevelDataForLevel(MonoSingleton<PackConfigManager>.Instance.ActualLevelIndex))
            {
                LevelSettingsHandler.LoadMinigamesData();
                LevelSettingsHandler.LoadGameplayObjectData();
                LevelSettingsHandler.LoadInventoryData();
            }
            else
            {
                LevelSettingsHandler.RemoveFilesOfContainingFolder("Minigames");
                LevelSettingsHandler.RemoveFilesOfContainingFolder("GameplayObjects");
                LevelSettingsHandler.RemoveFilesOfContainingFolder("Inventory");
                LevelSettingsHandler.RemoveFilesOfContainingFolder("InventoryObjects");
            }
        }

        private bool IsActualLevelLoaded()
        {
            return MonoSingleton<GameManager>.Instance.CurrentTransitionState == GameTransitionState.fromStartMenu
                && Application.loadedLevelName == MonoSingleton<PackConfigManager>.Instance.GetActualLevel().LevelSceneName;
        }
    }
}
