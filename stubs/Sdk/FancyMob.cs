// Stand-in for the FancyMob ad and analytics SDK: no ad network or analytics server here. Every ad is
// available and each call prints what it would show; the rewarded video is loaded unless the host
// says none is, and reports itself watched.
using System;
using System.Collections;
using UnityEngine;

public static class FancyMob
{
    /// <summary>
    /// Whether a rewarded video is loaded; the host's `ads on|off` sets it.
    /// </summary>
    public static bool rewardedVideoLoaded = true;

    public static void Init(Action onInitialized)
    {
        Debug.Log("FancyMob: initialised");
        onInitialized();
    }

    public static bool IsAdsServiceEnabled() { return true; }
    public static bool IsAnalyticsEnabled() { return true; }
    public static bool IsSplashAdAvailable() { return true; }
    public static bool IsInterstitialAdAvailable() { return true; }
    public static bool IsFullscreenVideoAdAvailable() { return true; }
    public static bool IsBannerAdAvailable() { return true; }

    public static bool IsRewardedVdieoAdAvailable(int placement)
    {
        return rewardedVideoLoaded;
    }

    public static void ShowSplashAd(Action onClosed, bool fullScreen)
    {
        Debug.Log("FancyMob: shows the splash ad");
    }

    public static void ShowInterstitialAd(Action onClosed)
    {
        Debug.Log("FancyMob: shows an interstitial ad");
    }

    public static void ShowFullscreenVideoAd(Action onClosed)
    {
        Debug.Log("FancyMob: shows a full-screen video ad");
    }

    public static void ShowBannerAd(bool top, Action onShown, Action onClosed)
    {
        Debug.Log("FancyMob: shows the banner");
    }

    public static void HideBannerAd()
    {
        Debug.Log("FancyMob: hides the banner");
    }

    public static void ShowRewardedVideoAd(int placement, Action<bool> onComplete)
    {
        Debug.Log("FancyMob: shows rewarded video " + placement);
        onComplete(true);
    }

    public static void TrackCustomEvent(string eventName, string info)
    {
        Debug.Log("FancyMob: event " + eventName + " " + info);
    }
}

namespace Fancy.Mob.Internal.Ads
{
    public class ConfigResponse
    {
    }

    public static class AdsServerConfig
    {
        /// <summary>
        /// No ad server to ask: calls back with null.
        /// </summary>
        public static IEnumerator CheckServerConfig(Action<ConfigResponse> onResponse)
        {
            onResponse(null);
            yield break;
        }
    }
}
