// Stand-in for the Google Mobile Ads SDK and its mediation adapters: ads load at once; loading or
// showing one, or giving consent, is a line on standard error.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.Error.WriteLine("Ads: initialized " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    // What both ad kinds share: loading one makes it ready; showing a ready one uses it up.
    public abstract class LoadableAd
    {
        readonly string kind;
        bool loaded;

        protected LoadableAd(string kind)
        {
            this.kind = kind;
        }

        protected void Load()
        {
            loaded = true;
            Console.Error.WriteLine("Ads: " + kind + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        protected bool Shown()
        {
            if (!loaded)
                return false;
            loaded = false;
            Console.Error.WriteLine("Ads: " + kind + " shown");
            return true;
        }
    }

    public class InterstitialAd : LoadableAd
    {
        public InterstitialAd(string adUnitId) : base("interstitial")
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Show()
        {
            Shown();
        }

        public void Destroy()
        {
            Console.Error.WriteLine("Ads: interstitial destroyed");
        }
    }

    public class RewardBasedVideoAd : LoadableAd
    {
        RewardBasedVideoAd() : base("rewarded video")
        {
        }

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        public void Show()
        {
            if (Shown())
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public static class UnityAds
    {
        public static void SetGDPRConsentMetaData(bool consent)
        {
            Console.Error.WriteLine("Ads: UnityAds GDPR consent " + consent);
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public enum VungleConsent
    {
        ACCEPTED
    }

    public static class Vungle
    {
        public static void UpdateConsentStatus(VungleConsent consent)
        {
            Console.Error.WriteLine("Ads: Vungle consent " + consent);
        }
    }
}
