using System;
using System.IO;
using System.Reflection;
using EscapeEngine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, a fresh data folder and a network that is up.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Clear();
        Engine.SceneBuilder = null;
        Unibiller.Reset();
        MoPub.bannerShowing = false;
        Vungle.appIds = null;
        Application.persistentDataPath = DataPath;
        Application.platform = RuntimePlatform.Android;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.openedURLs.Clear();
        Application.quitRequested = false;
        EscapeEngine.UILogic.UIGamePlayPanelControllerWithRate.WasRate = false;
        Screen.width = 1024;
        Screen.height = 768;
        typeof(BlackoutController).GetField("_blackoutCounter", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        // Handlers of an earlier test's objects (a cleared scene sends no OnDestroy) must not hear this test's ads.
        foreach (FieldInfo handler in typeof(MoPubController).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(Delegate).IsAssignableFrom(handler.FieldType))
                handler.SetValue(null, null);
        }
    }

    public void Dispose()
    {
        Engine.Clear();
        if (Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
    }

    /// <summary>Brings the game up as the first scene does, and runs a frame (billing answers).</summary>
    protected static GameManager StartGame()
    {
        GameManager manager = MonoSingleton<GameManager>.Instance;
        Engine.RunFrame();
        return manager;
    }

    protected static PackConfigManager Packs
    {
        get { return MonoSingleton<PackConfigManager>.Instance; }
    }
}
