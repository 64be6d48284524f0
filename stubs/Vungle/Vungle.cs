// Plain stand-in for the Vungle ad SDK: there is no ad server here, so no advert is ever available; calls
// are recorded or logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Vungle
{
    internal static string[] appIds;

    public static void init(string androidAppId, string iosAppId, string windowsAppId)
    {
        appIds = new[] { androidAppId, iosAppId, windowsAppId };
        Debug.Log("Vungle.init " + androidAppId + " " + iosAppId);
    }

    public static bool isAdvertAvailable()
    {
        return false;
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        Debug.Log("Vungle.playAdWithOptions " + options.Count + " options");
    }
}

public static class VungleManager
{
    public static event Action<AdFinishedEventArgs> OnAdFinishedEvent;
}

public class AdFinishedEventArgs
{
}

public static class VungleAndroid
{
    public static void onPause()
    {
        Debug.Log("VungleAndroid.onPause");
    }

    public static void onResume()
    {
        Debug.Log("VungleAndroid.onResume");
    }
}
