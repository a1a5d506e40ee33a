// Stands in for the mobile ad network's SDK (banner, interstitial, rewarded video).
using System;

namespace Ads
{
    /// <summary>
    /// Shows nothing: it records what was asked, and a rewarded video finishes at once.
    /// </summary>
    public static class Advertising
    {
        public static bool initialized;
        public static bool bannerShown;
        public static int interstitialRequests;
        public static int rewardedRequests;

        public static void Initialize()
        {
            initialized = true;
        }

        public static void ShowBanner()
        {
            bannerShown = true;
        }

        public static void HideBanner()
        {
            bannerShown = false;
        }

        public static void ShowInterstitial()
        {
            interstitialRequests++;
        }

        public static void ShowRewardedVideo(Action<bool> onResult)
        {
            rewardedRequests++;
            onResult(true);
        }
    }
}
