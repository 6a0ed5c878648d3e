// The services (channel ads, remote config, sounds and haptics) through the scene the host builds.
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;
using Xunit;
using static Fresh;

/// <summary>
/// Tests check what was asked of the platform through AndroidJavaObject.Calls, kept in call order,
/// and through Fresh's Log.
/// </summary>
public class ServiceTests
{
    // Starts the scene and runs 2 s. returning: a player who has played before and chose full consent
    // (no consent dialog; the daily reward popup opens). tutorialShown: the first turn does not stop the time.
    // car: the id of the selected car.
    static void Start(bool returning = false, bool tutorialShown = false, string channel = null, int car = 1)
    {
        Fresh.Engine();
        // The channel is set before GameHost.Start so that ad setup at start-up reads it.
        if (channel != null) AndroidJavaObject.Channel = channel;
        if (returning)
            foreach (var key in new[] { "UserInstalled", "AdsConsent", "AnalyticsConsent" }) PlayerPrefs.SetInt(key, 1);
        if (tutorialShown) PlayerPrefs.SetInt("IsTutorialShown", 1);
        PlayerPrefs.SetInt("SelectedCarId", car);
        GameHost.Start(null);
        GameHost.Run("wait 2");
    }

    static List<string> Calls => AndroidJavaObject.Calls;

    [Fact]
    public void ChannelAdsReachTheActivityAndARewardedAdCallsItsCallback()
    {
        Start(returning: true);
        // Reward and banner calls are made during start-up, before any tap.
        Assert.Contains("UInitReward", Calls);
        Assert.Contains("UShowBanner", Calls);

        double gems = CarUserDataManager.Instance.Currency;
        GameHost.Run("tap DailyRewardsPopup.OKButtonPressedAD");
        Assert.Contains("UShowReward", Calls);
        Assert.Equal(gems + 40, CarUserDataManager.Instance.Currency); // day one's 20, doubled by the ad's callback

        // Opening and closing the missions popup brings up the native interstitial.
        GameHost.Run("wait 2");
        GameHost.Run("tap MenuButtons.OnMissonsButtonTap");
        GameHost.Run("tap MissionsPopup.CloseButtonPressed");
        Assert.Contains("UShowMultipleNativeInterstitialAd", Calls);

        GameHost.Run("key Escape");
        // UQuitGame must be the last call. Escape asks the activity to quit, and Application.Quit
        // is then logged.
        Assert.Equal("UQuitGame", Calls.Last());
        Assert.Contains("Application.Quit", Log);
    }

    [Fact]
    public void OtherChannelsShowFullScreenVideosAndQuitAtOnce()
    {
        Start(tutorialShown: true, channel: "233");
        // For this channel the first three calls come in this order, with UInitFullScreenVideo in
        // place of the banner.
        Assert.Equal(new[] { "UChannel", "UInitReward", "UInitFullScreenVideo" }, Calls.Take(3));
        // This player is not a returning one, so the consent dialog appears and has to be
        // accepted.
        GameHost.Run("tap CustomConsentDialogPopup.IntroOKButtonPressed");
        GameHost.Run("wait 1");
        GameHost.Run("tap MenuButtons.OnMissonsButtonTap");
        GameHost.Run("tap MissionsPopup.CloseButtonPressed"); // id 2: not shown in these channels
        Assert.DoesNotContain(Calls, c => c.StartsWith("UShow"));

        GameHost.Run("wait 1");
        GameHost.Run("tap StartMenu.StartGame");
        // This waits up to 20 s of game time, one second per step, for the run to end.
        for (int i = 0; i < 20 && !GameManager.Instance.IsFinished; i++) GameHost.Run("wait 1"); // no rope: the first wall
        Assert.True(GameManager.Instance.IsFinished);
        Assert.Contains("UShowFullScreenVideo", Calls); // the end-of-run interstitial (id 1)

        // The call count is kept so the check after Escape can show no new call reached the
        // activity.
        int before = Calls.Count;
        GameHost.Run("key Escape");
        Assert.Contains("Application.Quit", Log);
        Assert.Equal(before, Calls.Count); // quits without asking the activity
    }

    [Fact]
    public void RemoteConfigGivesTwentyFiveBeforeStartAndTheConfiguredValueAfter()
    {
        Start();
        // Defaults are set before consent, while remote config has not started. GetAdsInterval
        // then gives 25 and ignores the 40.
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { ["int_ad_delay"] = 40d });
        Assert.Equal(25f, FirebaseManager.Instance.GetAdsInterval()); // consent not given yet: not started

        GameHost.Run("tap CustomConsentDialogPopup.IntroOKButtonPressed"); // consent starts remote config
        // Starting remote config replaced the earlier default of 40 with 25.
        Assert.Equal("25", FirebaseRemoteConfig.GetValue("int_ad_delay").StringValue);
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { ["int_ad_delay"] = 12.5 });
        // A default set after the start is read back by GetAdsInterval as a float.
        Assert.Equal(12.5f, FirebaseManager.Instance.GetAdsInterval());
    }

    [Fact]
    public void ConfigValuesConvertAndAMissingKeyIsText()
    {
        // This test needs no scene; it uses remote config alone.
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { ["on"] = true, ["count"] = 7L, ["rate"] = 0.5 });
        Assert.True(FirebaseRemoteConfig.GetValue("on").BooleanValue);
        Assert.Equal(7L, FirebaseRemoteConfig.GetValue("count").LongValue);
        // A long value converts to double, but a fractional one does not convert to long.
        Assert.Equal(7d, FirebaseRemoteConfig.GetValue("count").DoubleValue);
        Assert.Equal(0.5, FirebaseRemoteConfig.GetValue("rate").DoubleValue);
        Assert.Throws<FormatException>(() => FirebaseRemoteConfig.GetValue("rate").LongValue);
        var missing = FirebaseRemoteConfig.GetValue("nothing");
        // A missing key gives a value whose text starts with this message, and that text does not
        // parse as a number.
        Assert.StartsWith("not contains key", missing.StringValue);
        Assert.Throws<FormatException>(() => missing.DoubleValue);
    }

    static SoundObject Playing(string clip) =>
        UnityEngine.Object.FindObjectsOfType<SoundObject>().Single(s => s.Clip != null && s.Clip.name.StartsWith(clip));

    [Fact]
    public void SoundsPlayFromThePoolAndGoBackAndADriftScreechesAndShocks()
    {
        Start(tutorialShown: true, car: 3); // the lightning car
        GameHost.Run("tap CustomConsentDialogPopup.IntroOKButtonPressed");
        var pooler = ObjectPooler.Instance;
        GameHost.Run("tap SettingsPanel.OnSettingsButtonTap");
        var sound = Playing("SlideOpen");
        // The sound object comes from the pooler's list.
        Assert.Contains(sound, pooler.PooledObjects);
        // After the clip's length, the object is deactivated and put back under the pooler.
        GameHost.Run("wait 1.1"); // the clip's length
        Assert.False(sound.gameObject.activeSelf);
        Assert.Same(pooler.transform, sound.transform.parent);
        // A second tap on the settings button, before the run starts.
        GameHost.Run("tap SettingsPanel.OnSettingsButtonTap");

        GameHost.Run("tap StartMenu.StartGame");
        GameHost.Run("wait 2");
        GameHost.Run("hold");
        GameHost.Run("release"); // before the rope reaches the pin: no shock has played yet
        Assert.Empty(Errors);
        GameHost.Run("wait 1");
        GameHost.Run("hold");
        GameHost.Run("wait 0.5");
        // While a held turn drifts, the screech and this car's shock both play.
        var drift = new[] { Playing("TireScreech"), Playing("LightningShock") };
        GameHost.Run("wait 1");
        GameHost.Run("release");
        GameHost.Run("wait 0.05");
        Assert.All(drift, s => Assert.InRange(s.volume, 0.01f, 0.99f)); // fading out
        GameHost.Run("wait 0.2");
        // About 0.25 s after the release, both sounds have stopped and been deactivated.
        Assert.All(drift, s => Assert.False(s.gameObject.activeSelf));
    }

    [Fact]
    public void ScreechAndShockFadeInAndOutAndHapticsStopWhenTurnedOff()
    {
        Start();
        SoundManager.PlayLightningShock(0.2f);
        var sound = Playing("LightningShock");
        GameHost.Run("wait 0.3");
        SoundManager.StopLightningShock(0.2f);
        GameHost.Run("wait 0.1");
        // Halfway through a 0.2 s fade, the volume lies between silence and full.
        Assert.InRange(sound.volume, 0.01f, 0.99f);
        GameHost.Run("wait 0.2");
        // Once the fade ends, the volume is 0 and the object goes back to the pool.
        Assert.Equal(0f, sound.volume);
        Assert.False(sound.gameObject.activeSelf); // stopped and back in the pool

        SoundManager.PlayTireScreech(0.2f); // the same object, from silence
        Assert.True(sound.gameObject.activeSelf);
        GameHost.Run("wait 0.1");
        Assert.InRange(sound.volume, 0.01f, 0.99f);
        GameHost.Run("wait 0.2");
        // Once the fade-in ends, the volume is 1.
        Assert.Equal(1f, sound.volume);

        RubyHapticManager.Haptic(HapticTypes.LightImpact);
        GameHost.Run("tap SettingsPanel.OnSettingsButtonTap");
        GameHost.Run("tap SettingsPanel.OnHapticButtonTap");
        // This haptic comes after haptics were turned off, so Log holds only the one from before.
        RubyHapticManager.Haptic(HapticTypes.LightImpact);
        Assert.Single(Log, "Haptic: LightImpact");
        // The setting is saved in PlayerPrefs as HapticDisabled = 1.
        Assert.Equal(1, PlayerPrefs.GetInt("HapticDisabled"));
    }
}
