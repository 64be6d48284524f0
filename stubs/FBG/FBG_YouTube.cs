// Plain stand-in for the FBG native YouTube player: it plays nothing and logs what it is asked to play.
using Boomlagoon.JSON;
using UnityEngine;

namespace FBG
{
    public static class FBG_YouTube
    {
        public static void PlayVideo(string url, JSONObject parameters)
        {
            Debug.Log("FBG_YouTube.PlayVideo " + url + " " + parameters);
        }
    }
}
