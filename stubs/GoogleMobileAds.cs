// Stand-in for the Google Mobile Ads plug-in: banner and rewarded video print what they do, one "ad:" line each.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public sealed class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public sealed class Reward : EventArgs { }

    public sealed class AdFailedToLoadEventArgs : EventArgs { }

    public sealed class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { Console.WriteLine("ad: banner loaded"); }
        public void Show() { Console.WriteLine("ad: banner shown"); }
        public void Hide() { Console.WriteLine("ad: banner hidden"); }
    }

    public sealed class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            // Loading here succeeds at once, and OnAdFailedToLoad is never raised. The real
            // plug-in loads over the network in the background, and a load can fail.
            loaded = true;
            Console.WriteLine("ad: video loaded");
        }

        public bool IsLoaded() { return loaded; }

        // A shown video plays to its end: it rewards, then closes.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad: video shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
