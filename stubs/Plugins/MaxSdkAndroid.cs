// Stands in for the AppLovin MAX ad SDK (MaxSdkBase, MaxSdkAndroid, MaxSdkCallbacks). Written from the game's calls
// in src/ (AdsManager, ContinuePanel, MarketCarItem, RubyBonusButton, GameManager), not from the SDK. The ad network is
// always there: initialising succeeds at once, a rewarded ad's load answers on the next frame, and a rewarded ad
// plays at once to its end.
using System;
using UnityEngine;

public class MaxSdkBase
{
    public class SdkConfiguration { }

    public struct Reward { }
}

// Not static or sealed: src/MaxSdk.cs derives MaxSdk from it.
public class MaxSdkAndroid : MaxSdkBase
{
    private static bool hasUserConsent;

    public static void SetSdkKey(string sdkKey) => Debug.Log("MAX: SDK key " + sdkKey);

    public static void InitializeSdk()
    {
        Debug.Log("MAX: initialised");
        MaxSdkCallbacks.SdkInitialized(new SdkConfiguration());
    }

    public static void SetHasUserConsent(bool hasUserConsent)
    {
        MaxSdkAndroid.hasUserConsent = hasUserConsent;
        Debug.Log("MAX: user consent " + hasUserConsent);
    }

    public static bool HasUserConsent() => hasUserConsent;

    // The load answers on the next frame, as the network would: the caller sets its state and hooks its events first.
    public static void LoadRewardedAd(string adUnitIdentifier)
    {
        Debug.Log("MAX: rewarded ad loaded " + adUnitIdentifier);
        MaxSdkRunner.NextFrame(() => MaxSdkCallbacks.RewardedAdLoaded(adUnitIdentifier));
    }

    // The ad plays to its end at once: the reward is granted, then the ad closes.
    public static void ShowRewardedAd(string adUnitIdentifier)
    {
        Debug.Log("MAX: rewarded ad shown " + adUnitIdentifier);
        MaxSdkCallbacks.RewardedAdPlayed(adUnitIdentifier);
    }

    public static void LoadInterstitial(string adUnitIdentifier) => Debug.Log("MAX: load interstitial " + adUnitIdentifier);

    public static void DestroyBanner(string adUnitIdentifier) => Debug.Log("MAX: destroy banner " + adUnitIdentifier);

    public static void SetBannerBackgroundColor(string adUnitIdentifier, Color color) =>
        Debug.Log("MAX: banner " + adUnitIdentifier + " background " + color);
}

public static class MaxSdkCallbacks
{
    public static event Action<MaxSdkBase.SdkConfiguration> OnSdkInitializedEvent;
    public static event Action<string> OnRewardedAdLoadedEvent;
    public static event Action<string, MaxSdkBase.Reward> OnRewardedAdReceivedRewardEvent;
    public static event Action<string> OnRewardedAdHiddenEvent;
#pragma warning disable CS0067 // never raised: loading and showing never fail here
    public static event Action<string, int> OnRewardedAdLoadFailedEvent;
    public static event Action<string, int> OnRewardedAdFailedToDisplayEvent;
#pragma warning restore CS0067

    internal static void SdkInitialized(MaxSdkBase.SdkConfiguration configuration) =>
        OnSdkInitializedEvent?.Invoke(configuration);

    internal static void RewardedAdLoaded(string adUnitIdentifier) => OnRewardedAdLoadedEvent?.Invoke(adUnitIdentifier);

    internal static void RewardedAdPlayed(string adUnitIdentifier)
    {
        OnRewardedAdReceivedRewardEvent?.Invoke(adUnitIdentifier, new MaxSdkBase.Reward());
        OnRewardedAdHiddenEvent?.Invoke(adUnitIdentifier);
    }
}

// Runs the SDK's answers on the next frame, from an object kept across scene loads.
sealed class MaxSdkRunner : MonoBehaviour
{
    static MaxSdkRunner runner;
    static readonly System.Collections.Generic.List<Action> pending = new System.Collections.Generic.List<Action>();

    internal static void NextFrame(Action answer)
    {
        if (runner == null)
        {
            pending.Clear(); // answers left from an engine reset
            var go = new GameObject("MaxSdk");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<MaxSdkRunner>();
        }
        pending.Add(answer);
    }

    void Update()
    {
        var now = pending.ToArray();
        pending.Clear();
        foreach (var answer in now) answer();
    }
}
