// Stand-in for the ad network: an interstitial and a rewarded ad that only log that they played.
using System;

namespace Services
{
    public static class Ads
    {
        public static int InterstitialsShown;
        public static int RewardedShown;

        public static void ShowInterstitial()
        {
            InterstitialsShown++;
            Console.Error.WriteLine("Ad: interstitial shown");
        }

        public static void ShowRewarded(Action<bool> onFinished)
        {
            RewardedShown++;
            Console.Error.WriteLine("Ad: rewarded ad watched");
            if (onFinished != null)
                onFinished(true);
        }

        public static void Reset()
        {
            InterstitialsShown = 0;
            RewardedShown = 0;
        }
    }
}
