using UnityEngine;
using GoogleMobileAds.Api;

public class ADSManager : MonoBehaviour
{
    public GoogleAnalyticsV3 analytics;

    static ADSManager sInstance;

    #region ironsource
    public const string SuperSonicIOS = "YOUR_SUPERSONIC_IOS_APP_KEY";
    public const string SuperSonicAndroid = "YOUR_SUPERSONIC_ANDROID_APP_KEY";
#if UNITY_IPHONE
    const string SuperSonicAppKey = SuperSonicIOS;
#else
    const string SuperSonicAppKey = SuperSonicAndroid;
#endif
    #endregion

    #region admob
    InterstitialAd interstitial;
    public const string admobIOS = "YOUR_ADMOB_IOS_INTERSTITIAL_UNIT_ID";
    public const string admobAndroid = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";

    static int interstitialCount = 4;

    bool isRewardRespawn;
    bool isSeeVideoToTheEnd;
    REWAREDTYPE rewardVideoType;
    float prevTimeScale;

    int currentAdmobShowCount = 1;

    string uniqueUserId;


    #endregion

    public static ADSManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject obj = new GameObject("@ADSManager");
                sInstance = obj.AddComponent<ADSManager>();
                DontDestroyOnLoad(obj);
            }
            return sInstance;
        }
        private set { }
    }

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    void Start()
    {
        uniqueUserId = SystemInfo.deviceUniqueIdentifier;
        if (analytics != null)
        {
            analytics.StartSession();
        }

        Supersonic.Agent.start();

        //admob
        RequestInterstitial();

        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;

        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;

        Supersonic.Agent.initRewardedVideo(SuperSonicAppKey, uniqueUserId);

        LineBannerCreate();
    }

    #region line banner

    void LineBannerCreate()
    {
    }

    public void LineBannerOn()
    {
    }

    public void LineBannerOff()
    {
    }

    void OnLevelWasLoaded()
    { }

    #endregion

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            Supersonic.Agent.onPause();
        }
        else
        {
            Supersonic.Agent.onResume();
        }
    }

    #region ironSource

    public void ShowRewardVideo(REWAREDTYPE type)
    {
        Debug.Log("Call rewardVideo");
        rewardVideoType = type;
        prevTimeScale = Time.timeScale;
        if (Supersonic.Agent.isRewardedVideoAvailable())
        {
            Time.timeScale = 0;
            UIManager.Instance.TouchBlockOn();
            Supersonic.Agent.showRewardedVideo();
        }
        else
        {
            Supersonic.Agent.initRewardedVideo(SuperSonicAppKey, uniqueUserId);
            Supersonic.Agent.showRewardedVideo();
        }
    }

    void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
    {
        isSeeVideoToTheEnd = true;
        Debug.Log("ready reward");
    }

    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("video close");
        Time.timeScale = prevTimeScale;
        if (isSeeVideoToTheEnd)
        {
            Debug.Log("onReward call");
            switch (rewardVideoType)
            {
                case REWAREDTYPE.ONEMORE:
                    UIManager.Instance.ShowAdAndOneMore();
                    break;
                case REWAREDTYPE.GETCOIN:
                    UIManager.Instance.ADSSuccessGetCoin();
                    break;
            }
            isSeeVideoToTheEnd = false;
        }
        UIManager.Instance.TouchBlockOff();
    }

    void RewardedVideoInitSuccessEvent()
    {
        Debug.Log("RewardedVideoInitSuccessEvent");
    }

    void RewardedVideoInitFailEvent(SupersonicError error)
    {
        Debug.Log("InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        UIManager.Instance.TouchBlockOff();
    }

    //광고가 열렸을때
    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("RewardedVideoAdOpenedEvent");
    }

    void VideoAvailabilityChangedEvent(bool available)
    {
    }

    void VideoStartEvent()
    {
        Debug.Log("VideoStartEvent");
        AudioManager.Instance.PauseBGM();
    }

    void VideoEndEvent()
    {
        Debug.Log("VideoEndEvent");
        AudioManager.Instance.UnPauseBGM();
    }
    #endregion
    #region admob

    public void RequestInterstitial()
    {
        string adUnitId;

#if UNITY_ANDROID
        adUnitId = admobAndroid;
#elif UNITY_IPHONE
        adUnitId = admobIOS;
        #else
        adUnitId = "unexpected_platform";
#endif
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        if (interstitialCount <= 0)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                Debug.Log("show admob interstitial success");
                RequestInterstitial();
            }
            else
            {
                RequestInterstitial();
                if (interstitial.IsLoaded())
                {
                    interstitial.Show();
                    Debug.Log("show admob interstitial success!!!!");
                }
            }




            interstitialCount = 4;


        }
        else
            interstitialCount--;
    }
    #endregion
    void OnApplicationQuit()
    {
        if (analytics != null)
        {
            analytics.StopSession();
        }
    }
}
