using System;
using System.Collections.Generic;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;


public class RubikAdAndAnalyticsManager : MonoBehaviour
{
    private static RubikAdAndAnalyticsManager adAnalyticsManager = null ;
    private int maxAdEventsCount = 8;
    private int adEventsCount;
    private int rewardedAdsCount;
    private bool shouldDisplayAds;
    private float timeSinceLastAd;
    [HideInInspector] public bool unityAdsInitialized = false;
    private int numBannerEvents;
    private string maxAdEventsCountKey = "maxAdEventsCountKey";
    private string adEventsCountsKey = "adEventsCountsKey";
    private string timeSinceLastAdKey = "timeSinceLastAdKey";
    private string numBannerEventsKey = "numBannerEventsKey";
    private string rewardedAdsKey = "rewardedAdsKey";
    private int maxRewardedAdsCount = 30;
    private string androidGameID = "UNITY_ADS_ANDROID_GAME_ID"; // Android GameId for UnityAds
    private string iosGameID = "UNITY_ADS_IOS_GAME_ID"; // iOS GameId for UnityAds

    private InterstitialAd interstitial;
    private bool chartBoosterRewardedVideoAvailable;
    private RubikFullAdShowReason fullAdShowReason;

    private RubikGameController gameController;
    public enum RubikEventType
    {
        RubikLevelSelected = 100,
        RubikContextHelpSelected=101,
        RubikMainMenuSelected=102,
        RubikMainMenuClosed=103,
        RubikCheckPointSelected=104,
        RubikResetSelected=105,
        RubikRateMeTapped=106,
        RubikShuffleTapped=107,
        RubikStopShuffleTapped=108,
        RubikUndoTapped=109,
        RubikBackFromGame=110,
        RubikBackFromCheckPoints=111,
        RubikDimensionButtonTapped=112,
        RubikChangeBackgroundTapped = 113,
        RubikDimensionChanged = 114,
        RubikFridrichNextTapped=115,
        RubikFridrichPreviousTapped=116,
        RubikCustomAlgorithmTapped=117,
    };

    public enum RubikFullAdShowReason
    {
        RubikFullAdShowReasonNone,
        RubikFullAdShowReasonAuto,
        RubikFullAdShowReasonManual
    };

    // Use this for initialization
    void Start()
    {
        if (adAnalyticsManager == null) // To make sure object is present only once
        {
            adAnalyticsManager = this;

            shouldDisplayAds = false; // This is set to false by default. Only after main menu is clicked and player has played atleast one level disply ads.

            maxAdEventsCount = PlayerPrefs.GetInt(maxAdEventsCountKey, 8);
            adEventsCount = PlayerPrefs.GetInt(adEventsCountsKey, 0);
            timeSinceLastAd = PlayerPrefs.GetFloat(timeSinceLastAdKey,0);
            numBannerEvents = PlayerPrefs.GetInt(numBannerEventsKey,0);
            rewardedAdsCount = PlayerPrefs.GetInt(rewardedAdsKey,0);

            gameController = RubikGameController.GetInstance();
            if (!gameController.IsPremiumUser())
            {
                StartCoroutine(CheckInternetConnection());
            }
        }
    }

    private bool rewardBasedEventHandlersSet = false;
    RewardBasedVideoAd rewardBasedVideo1;

    private void RequestRewardBasedVideo()
    {
        Debug.Log("Request reward base video!");
        string adUnitId = "ADMOB_REWARDED_AD_UNIT_ID";

        rewardBasedVideo1=null;
        if (!rewardBasedEventHandlersSet)// Ensure this is set only once.
        {
            rewardBasedEventHandlersSet = true;
        }
    }

    bool shouldRewardUser = false;
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        shouldRewardUser = true;
    }

    public IEnumerator CheckInternetConnection()
    {
        float timeCheck=10.0f;
        WaitForSeconds timeCheckWait = new WaitForSeconds(timeCheck);
        while (!unityAdsInitialized)
        {
            WWW www = new WWW("http://google.com");
            yield return www;
            if (www.error == null)
            {

                Advertisement.Initialize(androidGameID, true);
                LoadInterstitialAd();
                RequestRewardBasedVideo();
                unityAdsInitialized = true;
                RubikGameController.GetInstance().RubikAdsInitializationComplete();
                break;
            }
            else
            {
                yield return timeCheckWait;
            }
        }
        if (Advertisement.IsReady())
        {
            RubikGameController.GetInstance().RewardedVideoAvailable();
        }
        else
        {
            StartCoroutine(WaitForUnityAds());
        }
    }

    IEnumerator WaitForUnityAds()
    {
        WaitForSeconds waitTime = new WaitForSeconds(5.0f);//We can just use some hardcoded value
        while (!Advertisement.IsReady())
        {
            yield return waitTime;
        }

        RubikGameController.GetInstance().RewardedVideoAvailable();

    }

    public void WaitForRewardedAd()
    {
        StartCoroutine(WaitForUnityAds());
    }

    public bool ShowChartBoosterRewardedVideo()
    {
        if (Advertisement.IsReady())
        {
            ShowAdWithCallback();
            return true;
        }
        return false;

    }

    void Update()
    {
        timeSinceLastAd += Time.deltaTime;

        if (shouldRewardUser)
        {
            RubikGameController gameController = RubikGameController.GetInstance();
            gameController.DisableBannerRewardUser();
        }
    }

    public static RubikAdAndAnalyticsManager GetInstance() // To access from other scripts
    {
        return adAnalyticsManager;
    }

    public void ReportEvent(RubikEventType evnt)
    {
        if (IsEventAdEvent(evnt))
        {
            adEventsCount++;
            rewardedAdsCount++;
        }
        else
        {
            return;
        }

        if (shouldDisplayAds)
        {
            if ((!gameController.isBannerAdsDisabled) && ((adEventsCount >= (maxAdEventsCount-2)) && (evnt == RubikEventType.RubikBackFromGame))
                || (adEventsCount >= maxAdEventsCount && (timeSinceLastAd > 0))
                || ((adEventsCount >= 1) && (timeSinceLastAd > (3 * 60)))
                || ((timeSinceLastAd) > (5*60)))
            {

                //To alternate btwn rewarded ad and inteerstitial
                if (((rewardedAdsCount) > maxRewardedAdsCount) && IsUnityRewardedVideoAvailable())
                {
                    fullAdShowReason = RubikFullAdShowReason.RubikFullAdShowReasonAuto;
                    ShowAdWithCallback();
                    adEventsCount = -3;
                    timeSinceLastAd = 0;
                    rewardedAdsCount = 0;
                }
                else
                {
                    ShowDelayedInterstitial();
                }
                return;
            }
        }

        if (evnt == RubikEventType.RubikLevelSelected || evnt == RubikEventType.RubikResetSelected)
        {
            numBannerEvents++;
            if(numBannerEvents>=7)
            {
                RubikGameController.GetInstance().ShowInAppAdBanner();
                numBannerEvents = 0;
            }
        }
    }

    IEnumerator _ShowDelayedInterstitial()
    {
        yield return new WaitForSeconds(0.5f);

        ShowInterstitialAd();
    }

    private void ShowDelayedInterstitial()
    {
        StartCoroutine(_ShowDelayedInterstitial());
    }

    private bool IsEventAdEvent(RubikEventType evnt)
    {
        return (evnt == RubikEventType.RubikLevelSelected
            || evnt == RubikEventType.RubikMainMenuSelected
            || evnt == RubikEventType.RubikMainMenuClosed
            || evnt == RubikEventType.RubikResetSelected
            || evnt == RubikEventType.RubikBackFromGame
            || evnt == RubikEventType.RubikBackFromCheckPoints
            || evnt == RubikEventType.RubikDimensionButtonTapped
            || evnt==RubikEventType.RubikChangeBackgroundTapped
            || evnt == RubikEventType.RubikStopShuffleTapped
            || evnt == RubikEventType.RubikFridrichNextTapped
            || evnt == RubikEventType.RubikFridrichPreviousTapped
            || evnt == RubikEventType.RubikCustomAlgorithmTapped
            || evnt==RubikEventType.RubikContextHelpSelected);
    }

    public void DoNotDisplayAds()
    {
        shouldDisplayAds = false;
    }

    public void ShowAds()
    {
        shouldDisplayAds = true;
    }

    public bool IsAdMobRewardedVideoAvailable()
    {
        return Advertisement.IsReady();
    }

    public bool IsUnityRewardedVideoAvailable()
    {
        return Advertisement.IsReady();
    }

    public bool ShowAdWithCallback()
    {
        string placementID= "rewardedVideo";
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;
        if(Advertisement.IsReady(placementID))
        {
            Advertisement.Show(placementID,options);

            // Reset counts
            adEventsCount = 0;
            rewardedAdsCount = 0;

            return true;
        }
        else if(Advertisement.IsReady())
        {
            // Reset counts
            adEventsCount = 0;
            rewardedAdsCount = 0;

            Advertisement.Show(null,options);
            return true;
        }

        return false;
    }

    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                adEventsCount = 0;
                maxAdEventsCount = 8;
                timeSinceLastAd = 0;
                Analytics.CustomEvent("AdCompleted", new Dictionary<string, object>
                {
                    { "maxAdEventsCount", maxAdEventsCount }
                });
                break;
            case ShowResult.Skipped:
                Analytics.CustomEvent("AdSkipped", new Dictionary<string, object>
                {
                    { "maxAdEventsCount", maxAdEventsCount }
                });
                break;
            case ShowResult.Failed:
                Analytics.CustomEvent("AdFailed", new Dictionary<string, object>
                {
                    { "maxAdEventsCount", maxAdEventsCount }
                });
                break;
        }
    }
    private void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt(maxAdEventsCountKey, 6);
        PlayerPrefs.SetInt(adEventsCountsKey, adEventsCount);
        PlayerPrefs.SetFloat(timeSinceLastAdKey, timeSinceLastAd);
        PlayerPrefs.SetInt(numBannerEventsKey, numBannerEvents);
        PlayerPrefs.SetInt(rewardedAdsKey,rewardedAdsCount);
        PlayerPrefs.Save();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SavePlayerPrefs();
        }
    }

    void OnDestroy()
    {
        if (adAnalyticsManager != this) return;
        SavePlayerPrefs();
    }

    // STARTING OF ADMOB INTERSTITIAL AD CODE
    void LoadInterstitialAd()
    {
        #if UNITY_ANDROID
        string adUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";
        #else
        string adUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";
        #endif
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        // Assigning event callbacks
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdClosed += HandleOnAdClosed;
    }

    private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        StartCoroutine(WaitAndLoadInterstitialAd());
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        // Make sure to destory
        interstitial.Destroy();
        LoadInterstitialAd();
    }

    IEnumerator WaitAndLoadInterstitialAd()
    {
        WaitForSeconds fiveSeconds = new WaitForSeconds(5);
        yield return fiveSeconds;
        LoadInterstitialAd();
    }

    void ShowInterstitialAd()
    {
        if (interstitial == null)
        {
            return;
        }

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            adEventsCount = 0;
            timeSinceLastAd = 0;
        }
    }
    // END OF ADMOB INTERSTITIAL AD CODE
}
