// Stands in for the mobile ad network's SDK (banner, interstitial, rewarded video).
using System;
using System.Collections.Generic;

namespace Ads
{
    /// <summary>
    /// Shows nothing: it prints and records what was asked. A rewarded video reports "finished" on
    /// the next frame, as a real network answers when the video closes.
    /// </summary>
    public static class Advertising
    {
        public static bool initialized;
        public static bool bannerShown;
        public static int interstitialRequests;
        public static int rewardedRequests;

        /// <summary>Videos shown and not yet closed; the engine stand-in clears them on Reset.</summary>
        internal static readonly List<Action<bool>> playing = new List<Action<bool>>();

        public static void Initialize()
        {
            initialized = true;
        }

        public static void ShowBanner()
        {
            bannerShown = true;
            Console.WriteLine("Ad: banner shown");
        }

        public static void HideBanner()
        {
            bannerShown = false;
            Console.WriteLine("Ad: banner hidden");
        }

        public static void ShowInterstitial()
        {
            interstitialRequests++;
            Console.WriteLine("Ad: interstitial");
        }

        public static void ShowRewardedVideo(Action<bool> onResult)
        {
            rewardedRequests++;
            Console.WriteLine("Ad: rewarded video");
            playing.Add(onResult);
        }

        /// <summary>Each frame (called by the engine stand-in): the videos shown close, finished.</summary>
        internal static void Step()
        {
            List<Action<bool>> closed = new List<Action<bool>>(playing);
            playing.Clear();
            foreach (Action<bool> onResult in closed)
                onResult(true);
        }
    }
}
