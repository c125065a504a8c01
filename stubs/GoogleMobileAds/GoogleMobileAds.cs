// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): plain, for the ad controllers; no ad ever loads or plays.
using System;

#pragma warning disable 67

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }
    }

    public class RewardBasedVideoAd
    {
        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }
    }
}
