namespace EscapeEngine
{
    using System.IO;
    using UnityEngine;

    public static class GameConstants
    {
        /// <summary>
        /// The saved game information; its bundled default is Resources/Configs/GameDataInformation.
        /// </summary>
        public static string PathGameDataInformation
        {
            get { return Path.Combine(Application.persistentDataPath, "GameDataInformation.plist"); }
        }

        /// <summary>
        /// The saved packs and levels; the bundled default is Resources/Configs/PackConfig.
        /// </summary>
        public static string PathPackConfig
        {
            get { return Path.Combine(Application.persistentDataPath, "PackConfig.plist"); }
        }

        public const bool CustomPromotionDebugMode = false;

        public static CustomPromotion.Settings.Platform CurrentPlatform { get; set; }

        /// <summary>
        /// One walkthrough video id per level of the full level list, in order. Placeholders: the real
        /// ids are not known.
        /// </summary>
        public static readonly string[] kVideoURL =
        {
            "walkthrough-01", "walkthrough-02", "walkthrough-03", "walkthrough-04",
            "walkthrough-05", "walkthrough-06", "walkthrough-07", "walkthrough-08"
        };

        public const string kYouTubePrefix = "https://www.youtube.com/watch?v=";

        public const string LoadingPrefabName = "UI/LoadingScreen";

        /// <summary>
        /// The rate transition target that closes the in-game menu instead of going to a menu.
        /// </summary>
        public const string RateMeCloseAction = "CloseMenu";
    }

    public static class TagConstants
    {
        public const string kMentorPanel = "MentorPanel";
    }
}
