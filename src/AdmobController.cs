/*
 * Drives Google Mobile Ads for banner, interstitial and rewarded video. It reads every unit id
 * from GameServicesManager.Instance.AndroidAds and logs each ad event to Firebase Analytics with a
 * count of 1. Start initializes the SDK, wires the rewarded-video singleton's events and,
 * depending on the manager's init flags, issues the first requests. Each Request method replaces
 * the previous ad object, attaches handlers and loads, and a loading flag blocks overlapping
 * interstitial and video requests until the loaded or failed handler clears it. The Show methods
 * store a caller's callback, and the closed handlers run it and request the next ad, so a new ad
 * is loaded after every close.
 */
using System;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobController : MonoBehaviour
{

    private BannerView _bannerView;
    private InterstitialAd _interstitial;
    private NativeExpressAdView _nativeExpressAdView;
    private RewardBasedVideoAd _rewardBasedVideo;

    //Call Backs
    public Action OnFullClosed;
    /// <summary>
    /// Runs only when the closed video had raised OnAdRewarded first. Like OnFullClosed, it is
    /// replaced on each show and is not cleared after it runs, so the next show overwrites it,
    /// possibly with null.
    /// </summary>
    public Action OnVideoClosed;

    
    //Check Loading Full,Video
    private bool _isLoadingInterstitial;
    /// <summary>
    /// Each flag is true from a load request until that request's loaded or failed event arrives,
    /// and while it is set, further requests return without loading.
    /// </summary>
    private bool _isLoadingRewardVideo;
    //Check is Rewarded
    private bool _isRewarded;

    //Start
    public void Start()
	{
        // Needs GameServicesManager.Awake to have set Instance already, which holds because the
        // manager adds this component from its own Start.
        string appId = GameServicesManager.Instance.AndroidAds.AdmobAppId;
        // The SDK is initialized before any ad object below is created or loaded.
        MobileAds.Initialize(appId);
        // RewardBasedVideoAd is a shared singleton, so its handlers are attached once here rather
        // than per request. They are attached before the first LoadAd so that its result reaches
        // them.
        _rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Rewarded video ad event listeners
        _rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        _rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        _rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        _rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        _rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        _rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        _rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // With a flag off, that ad type waits for an explicit Request call. The banner can only be
        // requested here, because RequestBanner is private and nothing else in this class calls
        // it.
        if (GameServicesManager.Instance.LoadBannerOnInit)
        {
            RequestBanner();
        }
        if (GameServicesManager.Instance.LoadFullOnInit)
        {
            RequestInterstitial();
        }
        if (GameServicesManager.Instance.LoadVideoOnInit)
        {
            RequestRewardBasedVideo();
        }
    }

    //Create AdRequest
    private AdRequest CreateAdRequest()
    {
        // Every load gets a freshly built request that carries the single keyword "game".
        return new AdRequest.Builder().AddKeyword("game").Build();
    }

    //Request Banner
    private void RequestBanner()
    {
        string adBannerId = GameServicesManager.Instance.AndroidAds.AdmobBannerId;
        // Destroying the old view first keeps only one banner alive when a new one replaces it.
        if (this._bannerView != null)
        {
            this._bannerView.Destroy();
        }

        _bannerView = new BannerView(adBannerId, AdSize.SmartBanner, AdPosition.Bottom);

        // Handlers go on the new view before LoadAd so that its load result reaches them.
        this._bannerView.OnAdLoaded += this.HandleAdLoaded;

        this._bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;

        this._bannerView.OnAdOpening += this.HandleAdOpened;

        this._bannerView.OnAdClosed += this.HandleAdClosed;

        this._bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
        // The leaving-application event is logged as a "click".
        this._bannerView.LoadAd(CreateAdRequest());
    }

    //Request Interstitial Full
    public void RequestInterstitial()
    {
        // Returns while a load is already running, since going on would destroy the interstitial
        // being loaded. Only the loaded or failed handler clears the flag.
        if(this._isLoadingInterstitial)
        {
            return;
        }
        _isLoadingInterstitial = true;

        string adInterstitialId = GameServicesManager.Instance.AndroidAds.AdmobFullId;


        // Any previous interstitial, shown or not, is destroyed, and a new InterstitialAd is built
        // for every request.
        if (this._interstitial != null)
        {
            this._interstitial.Destroy();
        }

        _interstitial = new InterstitialAd(adInterstitialId);

        this._interstitial.OnAdLoaded += this.HandleInterstitialLoaded;

        this._interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;

        this._interstitial.OnAdOpening += this.HandleInterstitialOpened;

        this._interstitial.OnAdClosed += HandleInterstitialClosed;

        this._interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        this._interstitial.LoadAd(CreateAdRequest());
    }

    //Request NativeExpressAdView
    private void RequestNativeExpressAdView()
    {
        var aNativeExpressAdViewId = "unused";

        if (this._nativeExpressAdView != null)
        {
            this._nativeExpressAdView.Destroy();
        }

        this._nativeExpressAdView = new NativeExpressAdView(aNativeExpressAdViewId,
            new AdSize(320, 150),
            AdPosition.Top);

        // Add Event Handlers
        this._nativeExpressAdView.OnAdLoaded += HandleNativeExpressAdLoaded;

        this._nativeExpressAdView.OnAdFailedToLoad += HandleNativeExpresseAdFailedToLoad;

        this._nativeExpressAdView.OnAdOpening += HandleNativeExpressAdOpened;

        this._nativeExpressAdView.OnAdClosed += HandleNativeExpressAdClosed;

        this._nativeExpressAdView.OnAdLeavingApplication += HandleNativeExpressAdLeftApplication;

        this._nativeExpressAdView.LoadAd(CreateAdRequest());
    }

    //Request RewardBasedVideo
    public void RequestRewardBasedVideo()
    {
        // Unlike the interstitial, there is nothing to destroy here: the same singleton is
        // reloaded, and the flag prevents overlapping LoadAd calls.
        if(this._isLoadingRewardVideo)
        {
            return;
        }
        this._isLoadingRewardVideo = true;
        string AppRewardedId =  GameServicesManager.Instance.AndroidAds.AdmobVideoId;
        _rewardBasedVideo.LoadAd(CreateAdRequest(), AppRewardedId );
    }

    //Show Banner
    public void ShowBanner()
    {
        // Stays null until Start has requested a banner.
        if (_bannerView != null)
        {
            _bannerView.Show();
        }
    }
    public void HideBanner()
    {
        if (_bannerView != null)
        {
            _bannerView.Hide();
        }
    }

    /// <summary>
    /// Returns false before the first request, while a load is running, and after a failure.
    /// </summary>
    public bool IsInterstitialLoaded()
    {
        return _interstitial != null && _interstitial.IsLoaded();
    }
    public bool IsVideoLoaded()
    {
        // Asking also starts a load when nothing is ready, so polling this method refills the
        // video. The loading flag keeps repeated polls down to one request.
        var isLoaded = _rewardBasedVideo.IsLoaded();
        if (!isLoaded)
        {
            RequestRewardBasedVideo();
        }
        
        return isLoaded;
    }

    /// <summary>
    /// The callback does not run here; HandleInterstitialClosed runs it once the ad is dismissed.
    /// Callers check IsInterstitialLoaded first, as ShowFullWithTime1 does.
    /// </summary>
    public void ShowInterstitial(Action callBack = null)
    {
        OnFullClosed = callBack;
        _interstitial.Show();
    }

    /// <summary>
    /// callBack runs after a close that followed a reward. callBack2 runs at once when no video is
    /// ready, and a new load request follows it.
    /// </summary>
    public void ShowRewardBasedVideo(Action callBack = null, Action callBack2 = null)
    {
        // The singleton is assigned in Start, so this branch covers calls made before Start has
        // run.
        if (_rewardBasedVideo == null)
        {
            if (callBack2 != null)
            {
                callBack2 ();
            }
            print("Reward based video ad is not ready yet");
            RequestRewardBasedVideo();
        }
        else if(_rewardBasedVideo.IsLoaded())
        {
            OnVideoClosed = callBack;
            _rewardBasedVideo.Show();

        }
        else
        {
            if (callBack2 != null)
            {
                callBack2 ();
            }
            print("Reward based video ad is not ready yet");
            RequestRewardBasedVideo();
        }
    }


    //#########BANNER ADS#########
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
        FirebaseAnalytics.LogEvent("admob_banner", "loaded", 1);
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
        FirebaseAnalytics.LogEvent("admob_banner", "failed", 1);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
        FirebaseAnalytics.LogEvent("admob_banner", "opened", 1);
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
        FirebaseAnalytics.LogEvent("admob_banner", "closed", 1);
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
        FirebaseAnalytics.LogEvent("admob_banner", "click", 1);
    }
    //########INTERSTITIAL ADS#########
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        // Clearing the flag on both load and failure lets the next RequestInterstitial go ahead.
        // After a failure nothing here retries, so the next request has to come from a caller such
        // as ShowFullWithTime1.
        _isLoadingInterstitial = false;
        MonoBehaviour.print("HandleInterstitialLoaded event received");
        FirebaseAnalytics.LogEvent("admob_interstitial", "loaded", 1);
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        _isLoadingInterstitial = false;
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        FirebaseAnalytics.LogEvent("admob_interstitial", "failed", 1);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
        FirebaseAnalytics.LogEvent("admob_interstitial", "open", 1);
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Runs the callback stored by ShowInterstitial, then requests a replacement. The earlier
        // load has already cleared _isLoadingInterstitial, so that request goes through.
        if (OnFullClosed != null)
        {
            OnFullClosed();
        }

        MonoBehaviour.print("HandleInterstitialClosed event received");
        FirebaseAnalytics.LogEvent("admob_interstitial", "close", 1);
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
        FirebaseAnalytics.LogEvent("admob_interstitial", "click", 1);
    }

    //##########NATIVE EXPRESS ADS##########
    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdLeftApplication event received");
    }
    //#########Reward Video Ads#############
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        _isLoadingRewardVideo = false;
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
        FirebaseAnalytics.LogEvent("admob_reward", "loaded", 1);
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        _isLoadingRewardVideo = false;
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
            + args.Message);
        FirebaseAnalytics.LogEvent("admob_reward", "failed", 1);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
        FirebaseAnalytics.LogEvent("admob_reward", "opened", 1);
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
        FirebaseAnalytics.LogEvent("admob_reward", "started", 1);
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The callback fires only if OnAdRewarded came before this close, so closing early skips
        // it. The flag is reset so that a later close without a reward does not reuse it.
        if (this._isRewarded)
        {
            this._isRewarded = false;
            if(OnVideoClosed != null)
            {
                OnVideoClosed ();
            }
        }
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        FirebaseAnalytics.LogEvent("admob_reward", "closed", 1);
        // Reloads the singleton so that the next video can be ready.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
       
        // The amount and type are only printed. The callback receives neither, so callers get the
        // same call whatever the reward is.
        this._isRewarded = true;
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
            + amount.ToString() + " " + type);
        FirebaseAnalytics.LogEvent("admob_reward", "rewarded", 1);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
        FirebaseAnalytics.LogEvent("admob_reward", "click", 1);

    }
}
