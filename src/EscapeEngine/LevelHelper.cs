namespace EscapeEngine
{
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// Loads and saves the user's data: the packs, the profile and, while a level is played, the
    /// level's objects.
    /// </summary>
    public class LevelHelper
    {
        private static readonly string[] LevelDataFolders = { "Minigames", "GameplayObjects", "Inventory", "InventoryObjects" };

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
                // Each save starts from empty folders, so an object gone since the last save has
                // no file and is destroyed on restore.
                foreach (string folder in LevelDataFolders)
                {
                    LevelSettingsHandler.RemoveFilesOfContainingFolder(folder);
                    Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "SavedData/" + folder));
                }
                LevelSettingsHandler.SaveMinigameData();
                LevelSettingsHandler.SaveGameplayObjectsData();
                LevelSettingsHandler.SaveInventoryData();
            }
        }

        /// <summary>
        /// Records the level's starting state, then restores the saved objects into the actual
        /// level when they were saved for it; entering another level clears them.
        /// </summary>
        public void LoadLevelData()
        {
            if (!IsActualLevelLoaded())
            {
                return;
            }

            foreach (GameplayObject gameplayObject in (GameplayObject[])Object.FindObjectsOfTypeAll(typeof(GameplayObject)))
            {
                gameplayObject.RecordSavedState();
            }

            if (LevelSettingsHandler.CanHandleLevelDataForLevel(MonoSingleton<PackConfigManager>.Instance.GetActualFullLevelIndex()))
            {
                LevelSettingsHandler.LoadMinigamesData();
                LevelSettingsHandler.LoadGameplayObjectData();
                LevelSettingsHandler.LoadInventoryData();
            }
            else
            {
                foreach (string folder in LevelDataFolders)
                {
                    LevelSettingsHandler.RemoveFilesOfContainingFolder(folder);
                }
            }
        }

        private bool IsActualLevelLoaded()
        {
            return MonoSingleton<GameManager>.Instance.CurrentTransitionState == GameTransitionState.fromStartMenu
                && Application.loadedLevelName == MonoSingleton<PackConfigManager>.Instance.GetActualLevel().LevelSceneName;
        }
    }
}
