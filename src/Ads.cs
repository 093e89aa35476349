/*
 * Wraps AdMob so that one ad object, kept across scene loads, loads and shows a rewarded video and
 * an interstitial. Awake keeps the first instance and destroys any later copy, and Instance falls
 * back to a scene search. Start initializes the SDK and requests both ads. A show call that finds
 * its ad not loaded requests a new one instead of showing it, and closing a rewarded video
 * requests the next one. Callers receive rewards through SetOnAdRewardedListener, which needs
 * Start to have set rewardBasedVideo first.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class Ads : MonoBehaviour
{
    private static Ads instance;
    private string testDeviceid = "YOUR_TEST_DEVICE_ID";
    RewardBasedVideoAd rewardBasedVideo;

    InterstitialAd interstitial;

    public static Ads Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Ads>();
            }
            return instance;
        }
    }

    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        print("Initializing Admob SDK");
        MobileAds.Initialize(appId);
        // The rewarded video object is the SDK's shared instance, so it is fetched once here and
        // reused for every later request.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestRewardBasedVideo();
        RequestInterstitial();
    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        // The previous interstitial is released before a new one takes its place.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().AddTestDevice(testDeviceid).AddTestDevice("YOUR_SECOND_TEST_DEVICE_ID").Build();
        interstitial.LoadAd(request);
    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().AddTestDevice(testDeviceid).AddTestDevice("YOUR_SECOND_TEST_DEVICE_ID").Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
        // Removing the handler before adding it leaves exactly one close handler, even though this
        // method runs again on every reload.
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    internal void ShowRewardedAd()
    {
        print("ShowRewardedAd");
        if (rewardBasedVideo.IsLoaded())
        {
            print("rewarded ad loaded");
            rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
            print("rewarded Ad Not Loaded");
        }
    }

    internal void ShowInterstitial()
    {
        print("ShowInterstitial");
        // interstitial is only assigned by RequestInterstitial, so this needs Start to have run.
        if (interstitial.IsLoaded())
        {
            print("Interstitial loaded");
            interstitial.Show();
        }
        else
        {
            print("Interstitial not loaded");
            RequestInterstitial();
        }
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
       RequestRewardBasedVideo();
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Event handlers accumulate, so registering the same callback twice invokes it twice per
    /// reward.
    /// </summary>
    public void SetOnAdRewardedListener(System.EventHandler<Reward> callback)
    {
        print("SetOnAdRewardedListener");
        rewardBasedVideo.OnAdRewarded += callback;
    }
}
