// Stand-in for the AdTapsy plug-in: no real ad. A session caches both zones, and a shown ad is
// printed until CloseAd skips it.
using System;

public static class AdTapsy
{
    public const int TYPE_INTERSTITIAL = 0;
    public const int TYPE_REWARDED_VIDEO = 1;

    public static event Action<int> OnAdCached, OnAdShown, OnAdSkipped, OnAdFailedToShow, OnAdClicked, OnRewardEarned;

    static readonly bool[] cached = new bool[2];
    static int shown = -1;

    public static void StartSessionAndroid(string appId)
    {
        for (int zone = TYPE_INTERSTITIAL; zone <= TYPE_REWARDED_VIDEO; zone++)
        {
            cached[zone] = true;
            if (OnAdCached != null) OnAdCached(zone);
        }
    }

    public static bool IsInterstitialReadyToShow() { return cached[TYPE_INTERSTITIAL]; }
    public static bool IsRewardedVideoReadyToShow() { return cached[TYPE_REWARDED_VIDEO]; }
    public static void ShowInterstitial() { Show(TYPE_INTERSTITIAL, "interstitial"); }
    public static void ShowRewardedVideo() { Show(TYPE_REWARDED_VIDEO, "rewarded"); }

    static void Show(int zone, string kind)
    {
        shown = zone;
        Console.WriteLine("[ads] " + kind + " shown");
        if (OnAdShown != null) OnAdShown(zone);
    }

    public static void CloseAd()
    {
        if (shown < 0) return;
        int zone = shown;
        shown = -1;
        if (OnAdSkipped != null) OnAdSkipped(zone);
    }
}
