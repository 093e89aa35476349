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

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.Error.WriteLine("Ads: interstitial loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.Error.WriteLine("Ads: interstitial shown");
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            Console.Error.WriteLine("Ads: rewarded video loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.Error.WriteLine("Ads: rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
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
