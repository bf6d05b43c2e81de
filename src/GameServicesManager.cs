/*
 * Holds the per-platform ad unit ids set in the Inspector and exposes itself through a static
 * Instance that is set in Awake. In Start it adds and initializes AdmobController and
 * UnityAdsController on the same GameObject, and adds a test menu when ShowTestMenu is on.
 * Interstitials pass through a per-slot cooldown, while rewarded videos go through the Unity Ads
 * controller.
 */
using System;
using UnityEngine;

public class GameServicesManager : MonoBehaviour {
    public bool ShowTestMenu;
    public static GameServicesManager Instance;

    public AdsInfor AndroidAds;
    public AdsInfor IosAds;

    [HideInInspector]
    public AdmobController Admob;
    [HideInInspector]
    public UnityAdsController Unity;

    //Full stuffs
    private float[] _oldTime = new float[2];
    /// <summary>
    /// There are two cooldown slots of 10 seconds each, and the index passed to ShowFullWithTime1
    /// picks one.
    /// </summary>
    private float[] _maxTime = new float[]{ 10f, 10f};

    public bool LoadBannerOnInit = true;
    public bool LoadFullOnInit = true;
    public bool LoadVideoOnInit = true;
    void Awake()
    {
        Instance = this;
        for (int i = 0; i < _oldTime.Length; ++i)
        {
            // Backdating each slot by its cooldown lets the first show through at once. Awake at
            // time 0 stores -10, and a call at time 0 computes 0 - (-10) = 10, which is not below
            // 10.
            _oldTime[i] = Time.time - _maxTime[i];
        }

    }
    void Start()
    {
        InitInfor();
        if(ShowTestMenu)
        {
            gameObject.AddComponent<TestGameServices>();
        }
    }

    /// <summary>
    /// An index of 2 or more throws. Within _maxTime seconds of the last show at that index, or
    /// when no ad is ready, the callback runs at once so the caller can still continue.
    /// </summary>
    public void ShowFullWithTime1(int index, Action callBack = null)
    {
        if (Time.time - _oldTime[index] < _maxTime[index])
        {
            if (callBack != null)
            {
                callBack();
            }
        }
        else if(Admob.IsInterstitialLoaded())
        {
            // A slot is stamped only when an ad is actually shown. After a show at time 5, a call
            // at time 12 gives 7 < 10, so only the callback runs.
            _oldTime[index] = Time.time;
            Admob.ShowInterstitial(callBack);
        }
        else
        {
            if (callBack != null)  {
                callBack(); 
            }     
            print("Interstitial is not ready yet");
            Admob.RequestInterstitial();
        }
    }
    public void ShowVideo(Action callBack = null, Action callBack2 = null)
    {
        if (Unity == null)
        {
            // Added lazily in case ShowVideo runs before Start's InitInfor has created the
            // controller.
            Unity = gameObject.AddComponent<UnityAdsController>();
        }
        if (Unity.IsVideoAvailable())
        {
            Unity.ShowRewardedAd(callBack, callBack2, callBack2);
        }
        else
        {
            if (callBack2 != null)
            {
                callBack2();
            }

        }
    }
    private void InitInfor()
    {
        // AdmobController's own Start runs after this and reads Instance and the AndroidAds ids.
        Admob = gameObject.AddComponent<AdmobController>();
        Unity = gameObject.AddComponent<UnityAdsController>();
        Unity.Init(AndroidAds.UnityAds);
    }

}

[Serializable]
public class AdsInfor
{
    public string AdmobAppId;
    public string AdmobBannerId;
    public string AdmobFullId;
    public string AdmobVideoId;

    public string UnityAds;
}
