// Plain stand-in for the Unity engine's static services (Application, Screen, Input, Time, Debug,
// Resources, SceneManager). What only a host can give (data path, platform, network, screen size, key
// presses) has a setter and nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Application
    {
        private static NetworkReachability? reachability;
        internal static readonly List<string> openedURLs = new List<string>();
        internal static bool quitRequested;

        private static string dataPath = Path.Combine(Path.GetTempPath(), "persistentData");

        /// <summary>The folder exists whenever it is read, as on a device.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>By default what the machine's network interfaces say.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                if (reachability == null)
                    return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                return reachability.Value;
            }
            set { reachability = value; }
        }

        public static string loadedLevelName { get; internal set; } = string.Empty;

        /// <summary>The level loads at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            // Any name is accepted here, while Unity logs an error for a scene that is missing
            // from the build settings.
            Engine.LoadLevel(name);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Only the flag is set and frames keep running, while Unity ends the player.
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            openedURLs.Add(url);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>The host presses a key: GetKeyDown answers true for it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// This value is stored only and nothing here reads it, so deltaTime, WaitForSeconds and
        /// Invoke run at full speed even at 0, while Unity scales them by it.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }
    }

    /// <summary>Reads Resources/ beside the running assembly; Unity drops only the last extension.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Read(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        private static Object Read(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
                return null;
            foreach (string file in Directory.GetFiles(folder))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full))
                    continue;
                string name = Path.GetFileName(path);
                // Other extensions, images for example, load as null here, where Unity would
                // return a texture or other asset.
                switch (Path.GetExtension(file))
                {
                    case ".txt":
                    case ".xml":
                    case ".json":
                    case ".bytes":
                        return new TextAsset(File.ReadAllText(file)) { name = name };
                    case ".prefab":
                        return Prefab.Parse(File.ReadAllLines(file));
                    case ".wav":
                    case ".ogg":
                    case ".mp3":
                        return new AudioClip { name = name };
                }
            }
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }
    }
}
