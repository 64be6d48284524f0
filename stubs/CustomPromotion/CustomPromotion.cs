// Plain stand-in for the CustomPromotion plug-in: it only records the platform it is started for.
using UnityEngine;

namespace CustomPromotion
{
    public class Settings
    {
        public enum Platform
        {
            Android,
            Amazon,
            IOs
        }

        public static Platform CurrentPlatform { get; internal set; }
    }

    public static class PromotionManager
    {
        public static void Init(bool debugMode, Settings.Platform platform)
        {
            Settings.CurrentPlatform = platform;
            Debug.Log("PromotionManager.Init " + platform + (debugMode ? " (debug)" : ""));
        }
    }
}
