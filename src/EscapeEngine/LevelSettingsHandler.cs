/*
 * Restores and saves a level's progress as XML files under SavedData in the app's persistent data
 * folder, with one subfolder per kind of data: Profile, Minigames, GameplayObjects, Inventory and
 * InventoryObjects. The folder loaders read each saved file, match it to a live object by its
 * numeric ID and call that object's Restore. Live objects of that type with no matching file are
 * then destroyed, so loading also prunes the scene. Saving the profile and the inventory list
 * happens here, while most per-object files come from each object's own Save.
 * RemoveFilesOfContainingFolder clears one of those subfolders.
 */
namespace EscapeEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using UnityEngine;
    using Minigame;

    public class LevelSettingsHandler
    {
        /// <summary>
        /// These fields keep their defaults until LoadProfileData copies them from Info.xml;
        /// SaveProfileData also overwrites profileLevelIndex.
        /// </summary>
        public int profileLevelIndex = 0;
        public bool MuteMusic = false;
        public bool MuteSFX = false;

        public LevelSettingsHandler()
        {
        }

        /// <summary>
        /// Checks only for the Profile folder; Info.xml inside it is opened later, by
        /// LoadProfileData.
        /// </summary>
        public bool ProfileDataExists()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/Profile");
            if (Directory.Exists(path))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the given index equals the last opened level reported by
        /// PackConfigManager. For example, if the last opened level is 4, levelIndex 4 gives true
        /// and 3 gives false.
        /// </summary>
        public bool CanHandleLevelDataForLevel(int levelIndex)
        {
            if (MonoSingleton<PackConfigManager>.Instance.GetLastOpenedLevelIndex() == levelIndex)
            {
                return true;
            }
            return false;
        }

        public void LoadProfileData()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/Profile");
            if (Directory.Exists(path))
            {
                // ReadFromFile opens the file with FileMode.Open, so a Profile folder without
                // Info.xml throws here instead of reaching the else branch.
                ProfileInfoSerialization profileInfo = ProfileInfoSerialization.ReadFromFile(path + Path.DirectorySeparatorChar + "Info.xml");
                profileLevelIndex = profileInfo.savedLevelIndex;
                MuteMusic = profileInfo.MuteMusic;
                MuteSFX = profileInfo.MuteSFX;
            }
            else
            {
                Debug.Log("path = " + path + " do not exist!");
            }
        }

        public void LoadMinigamesData()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/Minigames");
            string[] fileNames = null;
            if (Directory.Exists(path))
            {
                fileNames = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
                // FindObjectsOfTypeAll also returns inactive objects, so disabled minigames are
                // still matched and restored.
                List<Minigame.Minigame> allObjects = new List<Minigame.Minigame>((Minigame.Minigame[])UnityEngine.Object.FindObjectsOfTypeAll(typeof(Minigame.Minigame)));
                List<Minigame.Minigame> listToRemove = new List<Minigame.Minigame>();
                for (int i = 0; i < fileNames.Length; i++)
                {
                    MinigameSerialization minigameSerialization = new MinigameSerialization();
                    minigameSerialization.ReadFile(fileNames[i]);
                    // Linear search by ID: the first live object with the saved ID is restored and
                    // marked as kept, and the search stops there.
                    for (int j = 0; j < allObjects.Count; j++)
                    {
                        if (allObjects[j].ID.ID == minigameSerialization.ID)
                        {
                            allObjects[j].Restore(minigameSerialization);
                            listToRemove.Add(allObjects[j]);
                            break;
                        }
                    }
                }

                // Whatever is left had no saved file. For example, live IDs 1, 2 and 3 with files
                // for 1 and 3 leave object 2, whose GameObject is destroyed below. An existing but
                // empty folder destroys every minigame, while a missing folder destroys none.
                for (int i = 0; i < listToRemove.Count; i++)
                {
                    allObjects.Remove(listToRemove[i]);
                }

                while (allObjects.Count > 0)
                {
                    UnityEngine.Object.Destroy(allObjects[0].gameObject);
                    allObjects.RemoveAt(0);
                }
            }
            else
            {
                Debug.Log("path = " + path + " do not exist!");
            }
        }

        /// <summary>
        /// Same read, match, restore and prune steps as LoadMinigamesData, applied to
        /// GameplayObject instances and the GameplayObjects folder.
        /// </summary>
        public void LoadGameplayObjectData()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/GameplayObjects");
            string[] fileNames = null;
            if (Directory.Exists(path))
            {
                fileNames = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
                List<GameplayObject> allObjects = new List<GameplayObject>((GameplayObject[])UnityEngine.Object.FindObjectsOfTypeAll(typeof(GameplayObject)));
                List<GameplayObject> listToRemove = new List<GameplayObject>();
                for (int i = 0; i < fileNames.Length; i++)
                {
                    GameplayObjectSerialization gameplayObjectSerialization = new GameplayObjectSerialization();
                    gameplayObjectSerialization.ReadFile(fileNames[i]);
                    for (int j = 0; j < allObjects.Count; j++)
                    {
                        if (allObjects[j].ID.ID == gameplayObjectSerialization.ID)
                        {
                            allObjects[j].Restore(gameplayObjectSerialization);
                            listToRemove.Add(allObjects[j]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < listToRemove.Count; i++)
                {
                    allObjects.Remove(listToRemove[i]);
                }

                // Gameplay objects with no file in the folder are destroyed here.
                while (allObjects.Count > 0)
                {
                    UnityEngine.Object.Destroy(allObjects[0].gameObject);
                    allObjects.RemoveAt(0);
                }
            }
            else
            {
                Debug.Log("path = " + path + " do not exist!");
            }
        }

        public void LoadInventoryData()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/Inventory");
            if (Directory.Exists(path))
            {
                InventorySerialization serialiation = new InventorySerialization();
                serialiation.ReadFile(path + Path.DirectorySeparatorChar + "InventoryList.xml");
                // Saved IDs are added in the order stored in InventoryList.xml. An ID with no
                // match in inventory.InventoryObjects is skipped without any message.
                Inventory inventory = MonoSingleton<Inventory>.Instance;
                InventoryObject[] allObjects = inventory.InventoryObjects;
                for (int i = 0; i < serialiation.inventoryObjectsIds.Count; i++)
                {
                    for (int j = 0; j < allObjects.Length; j++)
                    {
                        if (serialiation.inventoryObjectsIds[i] == allObjects[j].ID.ID)
                        {
                            inventory.AddObject(allObjects[j]);
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.Log("path = " + path + " do not exist!");
            }

            // This call runs whether or not the Inventory folder exists, so per-object state is
            // restored and unmatched inventory objects are pruned even without a saved list.
            LoadInventoryObjectsData();
        }

        protected void LoadInventoryObjectsData()
        {
            List<InventoryObject> listAdded = new List<InventoryObject>();
            string path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/InventoryObjects");
            string[] fileNames = null;
            if (Directory.Exists(path))
            {
                fileNames = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
                List<InventoryObject> allObjects = new List<InventoryObject>((InventoryObject[])UnityEngine.Object.FindObjectsOfTypeAll(typeof(InventoryObject)));
                for (int i = 0; i < fileNames.Length; i++)
                {
                    InventoryObjectSerialization inventoryObjectSerialization = new InventoryObjectSerialization();
                    inventoryObjectSerialization.ReadFile(fileNames[i]);
                    for (int j = 0; j < allObjects.Count; j++)
                    {
                        if (allObjects[j].ID.ID == inventoryObjectSerialization.ID)
                        {
                            allObjects[j].Restore(inventoryObjectSerialization);
                            listAdded.Add(allObjects[j]);
                            break;
                        }
                    }
                }
                for (int i = 0; i < listAdded.Count; i++)
                {
                    allObjects.Remove(listAdded[i]);
                }

                // Unlike the other loaders, each unmatched object is first removed from the
                // Inventory singleton, so the inventory drops it before its GameObject is
                // destroyed.
                while (allObjects.Count > 0)
                {
                    MonoSingleton<Inventory>.Instance.RemoveObject(allObjects[0]);
                    UnityEngine.Object.Destroy(allObjects[0].gameObject);
                    allObjects.RemoveAt(0);
                }
            }
            else
            {
                Debug.Log("path = " + path + " do not exist!");
            }
        }

        /// <summary>
        /// profileLevelIndex is refreshed from PackConfigManager's actual full level index before
        /// writing, so the field matches the saved file. The mute flags come from the current
        /// AudioManager.
        /// </summary>
        public void SaveProfileData()
        {
            ProfileInfoSerialization profileInfo = new ProfileInfoSerialization();
            profileLevelIndex = MonoSingleton<PackConfigManager>.Instance.GetActualFullLevelIndex();
            profileInfo.savedLevelIndex = profileLevelIndex;
            profileInfo.MuteMusic = MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic;
            profileInfo.MuteSFX = MonoSingleton<GameManager>.Instance.AudioManager.MuteSFX;
            // WriteFile creates the Profile folder if needed and replaces any existing Info.xml.
            String path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/Profile/Info.xml");
            profileInfo.WriteFile(path);
        }

        public void SaveMinigameData()
        {
            Minigame.Minigame[] objectsToSave = (Minigame.Minigame[])UnityEngine.Object.FindObjectsOfTypeAll(typeof(Minigame.Minigame));
            for (int i = 0; i < objectsToSave.Length; i++)
            {
                objectsToSave[i].Save();
            }
        }

        public void SaveGameplayObjectsData()
        {
            GameplayObject[] objectsToSave = (GameplayObject[])UnityEngine.Object.FindObjectsOfTypeAll(typeof(GameplayObject));
            Debug.Log("objects count = " + objectsToSave.Length);
            List<Minigame.Minigame> allObjects = new List<Minigame.Minigame>((Minigame.Minigame[])UnityEngine.Object.FindObjectsOfTypeAll(typeof(Minigame.Minigame)));
            List<int> savedIDs = new List<int>();

            // Minigames that are not yet won have their win-rule gameplay objects stored through
            // SaveSavedState instead of Save. Their IDs are collected so the next loop skips them.
            // For example, an unwon minigame whose rule uses objects 7 and 9 makes 7 and 9 get
            // SaveSavedState, and every other GameplayObject gets Save. Objects of won minigames
            // are saved normally.
            for (int i = 0; i < allObjects.Count; i++)
            {
                if (!allObjects[i].IsWin)
                {
                    GameplayObject[] objects = allObjects[i].WinRule.GetGameplayObjects();
                    for (int j = 0; j < objects.Length; j++)
                    {
                        objects[j].SaveSavedState();
                        savedIDs.Add(objects[j].ID.ID);
                    }
                }
            }
            for (int i = 0; i < objectsToSave.Length; i++)
            {
                // If two objects share an ID that was collected above, both skip Save.
                if (!savedIDs.Contains(objectsToSave[i].ID.ID))
                {
                    objectsToSave[i].Save();
                }
                else
                {
                    Debug.Log("equal ids");
                }
            }
        }

        public void SaveInventoryData()
        {
            // Only objects currently added to the inventory are listed, by ID. The list file is
            // written before each object's own state.
            InventoryObject[] inventoryObjects = MonoSingleton<Inventory>.Instance.AddedInventoryObjects;
            InventorySerialization serialiation = new InventorySerialization();
            for (int i = 0; i < inventoryObjects.Length; i++)
            {
                serialiation.inventoryObjectsIds.Add(inventoryObjects[i].ID.ID);
            }

            String path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/Inventory/InventoryList.xml");
            serialiation.WriteFile(path);

            // Every InventoryObject saves itself, inactive ones included, not only the ones listed
            // above.
            SaveInventoryObjectsData();
        }

        protected void SaveInventoryObjectsData()
        {
            InventoryObject[] objectsToSave = (InventoryObject[])UnityEngine.Object.FindObjectsOfTypeAll(typeof(InventoryObject));
            for (int i = 0; i < objectsToSave.Length; i++)
            {
                objectsToSave[i].Save();
            }
        }

        /// <summary>
        /// pathFolder is appended to SavedData/; for example, "Minigames" clears the minigame
        /// files. Only top-level .xml files are deleted, and Directory.Delete without the recursive
        /// flag throws IOException if any other file or subfolder remains.
        /// </summary>
        public void RemoveFilesOfContainingFolder(string pathFolder)
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, "SavedData/" + pathFolder);
            string[] fileNames = null;
            if (Directory.Exists(path))
            {
                fileNames = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
                for (int i = 0; i < fileNames.Length; i++)
                {
                    File.Delete(fileNames[i]);
                }
                Directory.Delete(path);
            }
            else
            {
                Debug.Log("path = " + path + " do not exist!");
            }
        }
    }
}
