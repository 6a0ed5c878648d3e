using System;
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using UnityEngine;
using UnityEngine.Analytics;
    



/// <summary>
/// A simple manager for AppLovin MAX ad platform. This script
/// also depends on GameManager script.
/// </summary>
public class AdsManager : MonoSingleton<AdsManager>
{
    public bool HasDisplayedAdOnLastGame { get; set; }
    public bool HasBanner { get; set; }

    private readonly Dictionary<string, bool> adUnitToLoadedMapping = new Dictionary<string, bool>();

 
    /// <summary> 
    /// A list of ids that is used for banner ad. 
    /// Note: Currently only a singleton banner is made.
    /// </summary>
    private readonly string[] _bannerAdUnits = new[]
    {
        // AppLovin
        "YOUR_BANNER_AD_UNIT_ID"
    };

    /// <summary> 
    /// A list of ids that is used for interstitial ad.
    /// </summary>
    private readonly string[] _interstitialAdUnits = new[]
    {

        // AppLovin
        "YOUR_INTERSTITIAL_AD_UNIT_ID"
    };


    /// <summary> 
    /// A list of ids that is used for rewarded video ad.
    /// </summary>
    private readonly string[] _rewardedVideoAdUnits = new[]
    {

        // AppLovin
        "YOUR_REWARDED_AD_UNIT_ID"
    };


    private bool isEventsSet;
    
    private int deathCount;

    private ExponentialBackoff.ExpBackoff backOff;
    private ExponentialBackoff.ExpBackoff rewardedBackOff;



    public override void Init()
    {
        base.Init();

        AddAdUnitsToStateMaps(_bannerAdUnits);
        AddAdUnitsToStateMaps(_interstitialAdUnits);
        AddAdUnitsToStateMaps(_rewardedVideoAdUnits);
        Analytics.enabled = false;
        Analytics.deviceStatsEnabled = false;
        backOff = ExponentialBackoff.CreateExpBackoff(LoadInters, "InterstitialAd");
        rewardedBackOff = ExponentialBackoff.CreateExpBackoff(LoadRewarded, "RewardedAd");
    }


    public void ConsentLoaded()
    {
        isFirstBoot = true;
        isEventsSet = false;

        CustomConsentDialogManager.Instance.ConsentCheckListener += OnConsentChange;
    }

    /// <summary>
    /// Register for the AppLovin MAX initialization callback, then set the SDK key
    /// and start the SDK.
    /// </summary>
    public void InitializeSdk()
    {
        MaxSdkCallbacks.OnSdkInitializedEvent += OnSdkInitializedEvent;

        MaxSdkAndroid.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        MaxSdkAndroid.InitializeSdk();
    }

    /// <summary>
    /// Handle AppLovin MAX callback: start loading the rewarded ad and hook its events.
    /// It then shows the consent dialog if the user hasn't agreed yet and no game is running,
    /// otherwise applies the current consent.
    /// </summary>
    /// <param name="sdkConfiguration"></param>
    private void OnSdkInitializedEvent(MaxSdkBase.SdkConfiguration sdkConfiguration)
    {
        if (isEventsSet)
            return;

        isEventsSet = true;


        MaxSdkAndroid.LoadRewardedAd(_rewardedVideoAdUnits.First());

        MaxSdkCallbacks.OnRewardedAdLoadedEvent += RewardedLoaded;
        MaxSdkCallbacks.OnRewardedAdHiddenEvent += AdRewardDismissed;
        MaxSdkCallbacks.OnRewardedAdFailedToDisplayEvent += (adUnitId, errorCode) =>
        {
            AdRewardDismissed(adUnitId);
        };
        MaxSdkCallbacks.OnRewardedAdLoadFailedEvent += MaxSdkCallbacks_OnRewardedAdLoadFailedEvent;


        if (!MaxSdkAndroid.HasUserConsent() && !GameManager.Instance.IsStarted && !GameManager.Instance.IsFinished)
        {
            CustomConsentDialogManager.Instance.ShowConsentDialog(true);
            TenjinSDKManager.Instance.BaseTenjin.OptOut();
        }
        else
        {
            OnConsentChange();
        }


        // Unregister the callback
        MaxSdkCallbacks.OnSdkInitializedEvent -= OnSdkInitializedEvent;
    }


    private void MaxSdkCallbacks_OnRewardedAdLoadFailedEvent(string adUnitId, int errorCode)
    {
        rewardedBackOff.Start();
    }

    private void MaxSdkCallbacks_OnInterstitialLoadFailedEvent(string adUnitId, int errorCode)
    {
        backOff.Start();
    }


    private void MaxSdkCallbacks_OnBannerAdLoadedEvent(string adUnitId)
    {
        HasBanner = true;

        MaxSdkAndroid.SetBannerBackgroundColor(_bannerAdUnits.First(), new Color32(254,254,254,254));
    }

    private void IntersLoaded(string adUnit)
    {
        adUnitToLoadedMapping[adUnit] = true;
        backOff.Reset();
    }

    public void OnConsentChange()
    {
        AdsConsent(CustomConsentDialogManager.Instance.AdsConsent);
        AnalyticsConsent(CustomConsentDialogManager.Instance.AnalyticsConsent);
    }


    private int analyticsConsentStatus;
    private int adsConsentStatus;
    private bool isAnalyticsInitialized;

    public void AnalyticsConsent(bool granted)
    {
        if (granted)
        {
            if (analyticsConsentStatus == 1)
                return;

            if (!isAnalyticsInitialized)
            {
                isAnalyticsInitialized = true;
                if (FirebaseManager.Instance)
                {
                    MonoSingleton<FirebaseManager>.Instance.StartFirebase();
                }
            }

            TenjinSDKManager.Instance.BaseTenjin.OptIn();
            analyticsConsentStatus = 1;
        }
        else
        {
            if (analyticsConsentStatus != -1)
            {
                TenjinSDKManager.Instance.BaseTenjin.OptOut();
                analyticsConsentStatus = -1;
            }
        }
    }

    public void AdsConsent(bool granted)
    {
        if (granted)
        {
            if (adsConsentStatus != 1)
            {
                MaxSdkAndroid.SetHasUserConsent(true);
                adsConsentStatus = 1;
            }
        }
        else
        {
            if (adsConsentStatus != -1)
            {
                MaxSdkAndroid.SetHasUserConsent(false);

                adsConsentStatus = -1;
            }
        }
    }


    private void AddAdUnitsToStateMaps(IEnumerable<string> adUnits)
    {
        foreach (var adUnit in adUnits)
        {
            adUnitToLoadedMapping.Add(adUnit, false);
        }
    }

    /// <summary>
    ///  A simple banner ad callback. Marks the banner ad unit as loaded.
    /// </summary>
    /// <param name="adUnitId"></param>
    /// <param name="height"></param>
    public void BannerLoaded(string adUnitId, float height)
    {
        adUnitToLoadedMapping[adUnitId] = true;
    }

    public void RewardedLoaded(string adUnit)
    {
        adUnitToLoadedMapping[adUnit] = true;
        rewardedBackOff.Reset();
    }

    public void AdIntersDismissed(string adUnit)
    {
        LoadInters();
        pausedFromAd = false;
    }

    private void LoadInters()
    {
        var adUnit = _interstitialAdUnits.First();
        MaxSdkAndroid.LoadInterstitial(adUnit);
        adUnitToLoadedMapping[adUnit] = false;
    }

    private void LoadRewarded()
    {
        var adUnit = _rewardedVideoAdUnits.First();
        MaxSdkAndroid.LoadRewardedAd(adUnit);
        adUnitToLoadedMapping[adUnit] = false;
    }

    public void AdRewardDismissed(string adUnit)
    {
        MaxSdkAndroid.LoadRewardedAd(adUnit);
        adUnitToLoadedMapping[adUnit] = false;
        lastRewardedShownTime = Time.time * 1000;
        pausedFromAd = false;
    }

    private static readonly string TimestampKey = "OffGameTimestamp";

    private bool isOffGameTimestampLoaded;

    private DateTime _offGameTimestamp;

    private DateTime offGameTimestamp
    {
        get
        {
            if (!isOffGameTimestampLoaded)
            {
                var localFileTime =
                    Convert.ToInt64(PlayerPrefs.GetString(TimestampKey,
                        DateTime.UtcNow.ToFileTimeUtc().ToString()));
                isOffGameTimestampLoaded = true;
                _offGameTimestamp = DateTime.FromFileTimeUtc(localFileTime);
            }

            return _offGameTimestamp;
        }
        set
        {
            PlayerPrefs.SetString(TimestampKey, value.ToFileTimeUtc().ToString());
            _offGameTimestamp = value;
        }
    }

    private int offGameElapsedSeconds
    {
        get
        {
            var offGameElapsedTime = DateTime.UtcNow.Subtract(offGameTimestamp).TotalSeconds;
            return offGameElapsedTime > 0 ? (int)offGameElapsedTime : 0;
        }
    }
    
    private double totalDiffFromLastShow;
    private double lastGameplayStartTime;
    private double lastRewardedShownTime;
    private bool isFirstBoot;
    
  

    public void StartNewGameplayTimer()
    {
        lastGameplayStartTime = UnityEngine.Time.time * 1000;
        
    }

    public void HandleEndGameplay()
    {
        totalDiffFromLastShow += Time.time * 1000 - lastGameplayStartTime;

        if (isFirstBoot)
        {
            deathCount++;
        }
    }

    /// <summary>
    /// For demonstration purpose, force generate ad.
    /// </summary>
    public void ResetTimer()
    {
        totalDiffFromLastShow = 0;
    }

    public void ShowRewarded()
    {
        pausedFromAd = true;
        MaxSdkAndroid.ShowRewardedAd(_rewardedVideoAdUnits.First());
    }

    /// <summary>
    /// Returns true if the AppLovin rewarded video ad is loaded.
    /// Otherwise, a new load is requested and the method returns false.
    /// </summary>
    /// <returns></returns>
    public bool CanShowRewarded()
    {
        var adUnit = _rewardedVideoAdUnits.First();
        var canShow = adUnitToLoadedMapping[adUnit];
        if (!canShow)
        {
            MaxSdkAndroid.LoadRewardedAd(adUnit);
        }

        return canShow;
    }

    public void DestroyBanner()
    {
        MaxSdkAndroid.DestroyBanner(_bannerAdUnits.First());
    }

    /// <summary>
    /// Interstitial ads are not shown; always returns false.
    /// </summary>
    public bool TryShowInterstitial()
    {
        return false;
    }
    
    public bool CanShowInterstitial()
    {
            return false;
    }

    private bool pausedFromAd;

    private void OnApplicationPause(bool pause)
    {
    }
    
}
