// Stand-in for the ad service's banner calls (AdsManager): no ad is shown; the calls and the
// banner state are kept for the host to read and each call is logged. Cleared on EngineHost.Reset.
using System.Collections.Generic;
using UnityEngine;

public static class AdsManager
{
    // E.g. "BannerOpen(Banner)", "BannerVisible(False)", "BannerClose()", "BannerClick()".
    public static readonly List<string> Calls = new List<string>();
    public static GameObject Banner;
    public static bool BannerIsVisible;

    static AdsManager()
    {
        EngineHost.Resetting += () =>
        {
            Calls.Clear();
            Banner = null;
            BannerIsVisible = false;
        };
    }

    public static void BannerOpen(GameObject banner)
    {
        Banner = banner;
        BannerIsVisible = true;
        Record("BannerOpen(" + (banner != null ? banner.name : "null") + ")");
    }

    public static void BannerClose()
    {
        Banner = null;
        BannerIsVisible = false;
        Record("BannerClose()");
    }

    public static void BannerVisible(bool visible)
    {
        BannerIsVisible = visible;
        Record("BannerVisible(" + visible + ")");
    }

    public static void BannerClick()
    {
        Record("BannerClick()");
    }

    static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("[AdsManager] " + call);
    }
}
