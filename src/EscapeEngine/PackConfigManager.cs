namespace EscapeEngine
{
    using System.Collections.Generic;
    using System.IO;
    using PlistCS;
    using UnityEngine;

    /// <summary>
    /// Holds the packs and their levels, read (LevelHelper.LoadUserData) from the pack plist under
    /// persistentDataPath, copied from Resources/Configs on first run, and written back through
    /// GamePack.GetSavePackInformation.
    /// A full index counts the levels of all packs in order.
    /// </summary>
    public class PackConfigManager : MonoSingleton<PackConfigManager>
    {
        private List<object> packsConfig;
        private List<GamePack> packs;

        public int ActualPackIndex { get; set; }

        /// <summary>
        /// The index of the actual level inside its pack.
        /// </summary>
        public int ActualLevelIndex { get; set; }

        protected override void Init()
        {
            DontDestroyOnLoad(this.gameObject);
        }

        public void LoadPacks()
        {
            string path = GameConstants.PathPackConfig;
            if (!File.Exists(path))
            {
                TextAsset textAsset = (TextAsset)Resources.Load("Configs/" + Path.GetFileNameWithoutExtension(path), typeof(TextAsset));
                File.WriteAllText(path, textAsset.text);
            }

            packsConfig = (List<object>)Plist.readPlist(path);
            packs = new List<GamePack>();
            for (int i = 0; i < packsConfig.Count; i++)
            {
                packs.Add(new GamePack((Dictionary<string, object>)packsConfig[i]));
            }
        }

        public void SavePacks()
        {
            for (int i = 0; i < packs.Count; i++)
            {
                packsConfig[i] = packs[i].GetSavePackInformation();
            }
            Plist.writeXml(packsConfig, GameConstants.PathPackConfig);
        }

        public int GetPacksCount()
        {
            return packs.Count;
        }

        public GamePack GetPackByIndex(int index)
        {
            return packs[index];
        }

        public int GetFullIndex(int packIndex, int levelIndex)
        {
            int fullIndex = levelIndex;
            for (int i = 0; i < packIndex; i++)
            {
                fullIndex += packs[i].GetLevelsCount();
            }
            return fullIndex;
        }

        public void SetActualPackByFullIndex(int fullIndex)
        {
            ActualPackIndex = FindPackOfFullIndex(ref fullIndex);
        }

        /// <summary>
        /// Sets the level index inside the pack that holds the level at this full index.
        /// </summary>
        public void SetActualIndexByFull(int fullIndex)
        {
            FindPackOfFullIndex(ref fullIndex);
            ActualLevelIndex = fullIndex;
        }

        /// <summary>
        /// The pack that holds the level at this full index; fullIndex becomes the index inside it.
        /// </summary>
        private int FindPackOfFullIndex(ref int fullIndex)
        {
            int packIndex = 0;
            while (packIndex < packs.Count - 1 && fullIndex >= packs[packIndex].GetLevelsCount())
            {
                fullIndex -= packs[packIndex].GetLevelsCount();
                packIndex++;
            }
            return packIndex;
        }

        /// <summary>
        /// The full index of the actual level; -1 when no level is selected.
        /// </summary>
        public int GetActualFullLevelIndex()
        {
            return ActualLevelIndex < 0 ? -1 : GetFullIndex(ActualPackIndex, ActualLevelIndex);
        }

        public GameLevel GetActualLevel()
        {
            return packs[ActualPackIndex].GetLevelByIndex(ActualLevelIndex);
        }

        public List<GameLevel> GetFullLevelList()
        {
            List<GameLevel> levels = new List<GameLevel>();
            for (int i = 0; i < packs.Count; i++)
            {
                for (int j = 0; j < packs[i].GetLevelsCount(); j++)
                {
                    levels.Add(packs[i].GetLevelByIndex(j));
                }
            }
            return levels;
        }

        /// <summary>
        /// The full index of the last completed level; 0 when none is completed.
        /// </summary>
        public int GetLastCompletedFullLevelIndex()
        {
            List<GameLevel> levels = GetFullLevelList();
            for (int i = levels.Count - 1; i >= 0; i--)
            {
                if (levels[i].CurrentLevelState == LevelState.Level_Complete)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// The full index of the level saved in the profile.
        /// </summary>
        public int GetLastOpenedLevelIndex()
        {
            return MonoSingleton<GameManager>.Instance.LevelHelper.LevelSettingsHandler.profileLevelIndex;
        }

        /// <summary>
        /// Opens the pack: its first level becomes open and its other locked levels closed.
        /// </summary>
        public void UnlockPack(int packIndex)
        {
            GamePack pack = packs[packIndex];
            pack.IsPackOpen = true;
            for (int i = 0; i < pack.GetLevelsCount(); i++)
            {
                GameLevel level = pack.GetLevelByIndex(i);
                if (i == 0 && level.CurrentLevelState != LevelState.Level_Complete)
                    level.CurrentLevelState = LevelState.Level_Open;
                else if (level.CurrentLevelState == LevelState.Level_Lock)
                    level.CurrentLevelState = LevelState.Level_Close;
            }
        }

        public void UnlockPack(PurchaseIDType purchaseType)
        {
            switch (purchaseType)
            {
                case PurchaseIDType.Pack1:
                    UnlockPack(1);
                    break;
                case PurchaseIDType.Pack2:
                    UnlockPack(2);
                    break;
            }
        }
    }
}
