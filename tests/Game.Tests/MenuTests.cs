// The menus (launch, missions, daily rewards, car market, VIP, settings, consent and its links)
// through the scene the host builds, with the player's data kept in a prefs file between launches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarnoNo;
using GarnoNo.CustomConsentDialog;
using GarnoNo.Haptic;
using GarnoNo.Popup;
using UnityEngine;
using Xunit;
using static Fresh;
using Object = UnityEngine.Object;

public class MenuTests
{
    /// <summary>
    /// The current player's prefs file; it is static so that the same player can come back in a
    /// later launch, and a new player deletes it and gets a fresh temporary file.
    /// </summary>
    static string prefsFile;

    // A returning player who chose full consent, claimed a daily reward just now and saw the VIP offer.
    static readonly object[] Returning = { "UserInstalled", 1, "AdsConsent", 1, "AnalyticsConsent", 1, "ClaimedDay", 1,
        "DailyRewardTimestamp", Ago(0), "WillShowVIPPopup", 0, "WillShowRoutineVIPPopup", 0 };

    /// <summary>
    /// The UTC time the given number of days back, as a Windows file time (100-ns ticks since 1601)
    /// in text: Ago(0) is now and Ago(1) is a day earlier.
    /// </summary>
    static string Ago(double days) => DateTime.UtcNow.AddDays(-days).ToFileTimeUtc().ToString();

    // Starts the app: a new player (no saved data) or the same player as the last launch, with
    // the given saved values (key, int or string) written before the start; then runs a second.
    static void Launch(bool newPlayer, params object[] keys)
    {
        if (newPlayer && prefsFile != null) File.Delete(prefsFile);
        // For the same player, the last run's prefs are saved to the file first, because
        // Fresh.Engine then starts a fresh engine.
        if (newPlayer) prefsFile = Path.GetTempFileName();
        else PlayerPrefs.Save();
        Fresh.Engine();
        PlayerPrefs.Load(prefsFile);
        // Keys come in pairs: an int is saved with SetInt and anything else as a string, which is
        // why Currency is written as "100".
        for (int i = 0; i < keys.Length; i += 2)
        {
            if (keys[i + 1] is int n) PlayerPrefs.SetInt((string)keys[i], n);
            else PlayerPrefs.SetString((string)keys[i], (string)keys[i + 1]);
        }
        // Saved again so that the values are in the file the host starts from.
        PlayerPrefs.Save();
        GameHost.Start(prefsFile);
        GameHost.Frames(60);
    }

    /// <summary>
    /// The extra keys are written after Returning's, so a key found in both, such as ClaimedDay,
    /// takes the extra value.
    /// </summary>
    static void LaunchReturning(params object[] keys) => Launch(true, Returning.Concat(keys).ToArray());

    static void Do(params string[] lines)
    {
        // Each line is one host command; a line the host cannot run fails the test, with that line
        // as the message.
        foreach (var line in lines) Assert.True(GameHost.Run(line), line);
    }

    /// <summary>
    /// The names are sorted so that popup lists can be compared whatever order the objects are
    /// found in.
    /// </summary>
    static string[] Popups() => Object.FindObjectsOfType<PopupBase>().Select(p => p.GetType().Name).OrderBy(n => n).ToArray();
    static double Gems => CarUserDataManager.Instance.Currency;
    static CarSetup Car(string key) => CarUserDataManager.Instance.carDetails.List.First(c => c.Key == key);
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Reads the on/off state from the "IsActive" bool of the object's Animator rather than from a
    /// component value.
    /// </summary>
    static bool Switch(string name) => GameObject.Find(name).GetComponent<Animator>().GetBool("IsActive");

    [Fact]
    public void LaunchStartsConsentAdsAndTenjinAndOpensTheDailyRewardsOnTheNextLaunch()
    {
        Launch(true);
        Assert.Equal(new[] { "CustomConsentDialogPopup" }, Popups());
        Assert.Contains("MAX: initialised", Log);
        Assert.Contains("Tenjin: connect", Log);
        Assert.Equal(1, CarUserDataManager.Instance.PlayCounter);
        Do("tap CustomConsentDialogPopup.IntroOKButtonPressed", "wait 1");
        Assert.Empty(Popups());

        // The same player again: the consent given above is kept, so no dialog opens, and the
        // daily reward does.
        Launch(false);
        Assert.Equal(new[] { "DailyRewardsPopup" }, Popups());
        Assert.True(MaxSdkAndroid.HasUserConsent());
        Assert.Equal(2, CarUserDataManager.Instance.PlayCounter);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheVIPOfferOpensFromTheSecondReturnWhileTheSubscriptionIsOff()
    {
        // The offer waits on the first launch with the flag set and opens on the next launch of
        // the same player.
        LaunchReturning("WillShowVIPPopup", 1);
        Assert.Empty(Popups());
        Launch(false);
        Assert.Equal(new[] { "PopupVIP" }, Popups());
        Do("tap PopupVIP.CloseButtonPressed", "wait 1");
        Launch(false);
        Assert.Empty(Popups()); // once seen, both offers are off (PopupVIP.Init)

        // With the counter already at 3, a bought subscription keeps the offer away, and so does
        // ads consent set to off; the second case checks only that PopupVIP is absent.
        LaunchReturning("WillShowVIPPopup", 1, "ShowVIPPopupGameCounter", 3, "PurchaseVIP", 1);
        Assert.Empty(Popups());
        LaunchReturning("WillShowVIPPopup", 1, "ShowVIPPopupGameCounter", 3, "AdsConsent", 0);
        Assert.DoesNotContain("PopupVIP", Popups());
        Assert.Empty(Errors);
    }

    [Fact]
    public void MissionsClaimPaysAndSkipCostsARisingPriceAndIsRefusedWhenShort()
    {
        // Mission1 at value 10 can be claimed at once; Currency is kept as a string pref.
        LaunchReturning("Currency", "100", "MissionValue_Mission1", 10);
        Do("tap MenuButtons.OnMissonsButtonTap", "wait 1");
        Assert.Equal(11, Object.FindObjectsOfType<MissionButton>().Length); // all but the multiplayer mission
        Do("tap MissionButton.ClaimButtonPressed 1", "wait 3");
        Assert.Equal(125, Gems);
        Assert.Equal(1, MissionsManager.Instance.ActiveMission);

        // Each skip costs 10 more than the last: 20, 30 and 40 take 125 down to 35, and the next
        // price is 50.
        Do("tap MissionButton.SkipButtonPressed 2", "tap MissionButton.SkipButtonPressed 3", "tap MissionButton.SkipButtonPressed 4");
        Assert.Equal(125 - 20 - 30 - 40, Gems);
        Assert.Equal(4, MissionsManager.Instance.ActiveMission);
        Assert.Equal(50, MissionsManager.Instance.CurrentSkipPrice);

        Do("tap MissionButton.SkipButtonPressed 5"); // 35 gems: too poor for 50
        Assert.Equal(35, Gems);
        Assert.Equal(4, MissionsManager.Instance.ActiveMission);
        Do("tap MissionsPopup.CloseButtonPressed", "wait 1");
        Assert.Empty(Popups());

        // A relaunch reads the skip progress and the gems back from the prefs file.
        Launch(false);
        Assert.Equal(4, MissionsManager.Instance.ActiveMission);
        Assert.Equal(35, Gems);
        Assert.Empty(Errors);
    }

    [Fact]
    public void MissionButtonsActOnTheirOwnMissionWhenTheListLeavesOneOut()
    {
        LaunchReturning("MissionValue_Mission1", 10, "MissionValue_Mission2", 3);
        var missions = MissionsManager.Instance.Missions.List; // six, the multiplayer one first: five buttons
        var race = missions.Last();
        // Keeps the first five missions and puts the last one in front, so the list and the
        // buttons no longer line up one to one.
        missions.RemoveRange(5, missions.Count - 5);
        missions.Insert(0, race);
        Do("tap MenuButtons.OnMissonsButtonTap", "wait 1");
        Assert.Equal(5, Object.FindObjectsOfType<MissionButton>().Length);
        Do("tap MissionButton.ClaimButtonPressed 1", "wait 3", "tap MissionButton.ClaimButtonPressed 2", "wait 3");
        // Returning sets no Currency, so gems start at 0 and two claims of 25 give 50; taps 1 and
        // 2 land on missions[1] and missions[2].
        Assert.Equal(25 + 25, Gems);
        Assert.True(missions[1].IsClaimed && missions[2].IsClaimed);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheFifthClaimedMissionUnlocksTheMultiplayerMode()
    {
        var keys = new List<object> { "MissionValue_Mission5", 1 };
        // Missions 1 to 5 are completed and 1 to 4 claimed, so claiming the fifth is the last step
        // to the multiplayer mode.
        for (int i = 1; i <= 5; i++) keys.AddRange(new object[] { "MissionCompleted_Mission" + i, 1 });
        for (int i = 1; i <= 4; i++) keys.AddRange(new object[] { "MissionClaimed_Mission" + i, 1 });
        LaunchReturning(keys.ToArray());
        var mode = Object.FindObjectOfType<GameModeController>();
        // While locked, the mode button is shrunk to zero and a tap on it does not select
        // multiplayer.
        Assert.Equal(Vector3.zero, mode.transform.localScale);
        Do("tap GameModeController.OnModeButtonTap");
        Assert.False(GameModeController.IsMultiplayerSelected);

        Do("tap MenuButtons.OnMissonsButtonTap", "wait 1", "tap MissionButton.ClaimButtonPressed 5", "wait 1",
            "tap MissionsPopup.CloseButtonPressed", "wait 1");
        Assert.True(CarUserDataManager.Instance.IsMultiplayerUnlocked);
        Assert.Equal(Vector3.one, mode.transform.localScale);
        Do("tap GameModeController.OnModeButtonTap");
        Assert.True(GameModeController.IsMultiplayerSelected);

        Launch(false);
        Assert.Equal(Vector3.one, Object.FindObjectOfType<GameModeController>().transform.localScale);
        Assert.True(GameModeController.IsMultiplayerSelected);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DailyRewardClaimPaysTheDayAndTheNextDayWaitsForTheTimer()
    {
        // ClaimedDay 0 overrides Returning's 1, so the popup opens although the timestamp is now;
        // day one pays 20.
        LaunchReturning("ClaimedDay", 0);
        Assert.Equal(new[] { "DailyRewardsPopup" }, Popups());
        Do("tap DailyRewardsPopup.OKButtonPressed", "wait 3");
        Assert.Equal(20, Gems);
        Assert.Empty(Popups());

        // The claim just made left a recent timestamp, so the next launch shows nothing.
        Launch(false);
        Assert.Empty(Popups());

        // A timestamp a day old opens day two, and the ad claim pays its 40 twice: 20 + 80 = 100.
        Launch(false, "DailyRewardTimestamp", Ago(1));
        Assert.Equal(new[] { "DailyRewardsPopup" }, Popups());
        Do("tap DailyRewardsPopup.OKButtonPressedAD", "wait 5");
        Assert.Equal(20 + 2 * 40, Gems);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DayFiveUnlocksUpToFourCarsWithTheCarScreenAndThenPaysGems()
    {
        // Day five with the timer passed; a first claim gives the first daily car instead of gems.
        LaunchReturning("ClaimedDay", 4, "DailyRewardTimestamp", Ago(1));
        Assert.False(Car("CarDaily1").IsUnlocked);
        Do("tap DailyRewardsPopup.OKButtonPressed", "wait 1");
        Assert.True(Shown("CarUnlockedPanel"));
        Assert.True(Car("CarDaily1").IsUnlocked);
        Assert.False(Car("CarDaily2").IsUnlocked);
        Assert.Equal(0, Gems);
        Do("wait 3");
        Assert.Empty(Popups());

        // ClaimedCars counts the daily cars already given: at 3 the claim gives the fourth, and at
        // 4 none are left, so day five pays 100 gems with no car screen.
        LaunchReturning("ClaimedDay", 4, "ClaimedCars", 3, "DailyRewardTimestamp", Ago(1));
        Do("tap DailyRewardsPopup.OKButtonPressed", "wait 1");
        Assert.True(Shown("CarUnlockedPanel"));
        Assert.True(Car("CarDaily4").IsUnlocked);

        LaunchReturning("ClaimedDay", 4, "ClaimedCars", 4, "DailyRewardTimestamp", Ago(1));
        Do("tap DailyRewardsPopup.OKButtonPressed", "wait 1");
        Assert.False(Shown("CarUnlockedPanel"));
        Assert.Equal(100, Gems);
        Assert.Empty(Popups());
        Assert.Empty(Errors);
    }

    [Fact]
    public void MarketBuySelectsTheCarAndSelectChangesThePlayersCar()
    {
        // 600 gems pay for car 3 at 500, leaving 100; buying also selects the car, so the player
        // car becomes a LightningCar.
        LaunchReturning("Currency", "600");
        Do("tap MenuButtons.OnCarMarketButtonTap", "wait 1");
        Assert.Equal(13, Object.FindObjectsOfType<MarketCarItem>().Length);
        Do("tap MarketCarItem.BuyButtonPressed 3", "wait 1");
        Assert.Equal(100, Gems);
        Assert.True(Car("CarLightning").IsUnlocked);
        Assert.Equal(3, CarUserDataManager.Instance.SelectedCarId);
        Assert.IsType<LightningCar>(CarFactory.Instance.PlayerCar);

        Do("tap MarketCarItem.SelectButtonPressed 1", "wait 1");
        Assert.Equal(1, CarUserDataManager.Instance.SelectedCarId);
        Assert.IsType<Car>(CarFactory.Instance.PlayerCar);
        Do("tap PopupMarket.CloseButtonPressed", "wait 1");
        Assert.Empty(Popups());
        Assert.Empty(Errors);
    }

    [Fact]
    public void MarketRefusesShortBuysAndUnlocksByAdsRandomlyAndBySocial()
    {
        LaunchReturning("Currency", "450");
        // The Instagram button on the menu unlocks the Instagram car before the market opens.
        Do("tap MenuButtons.OnInstagramButtonTap", "tap MenuButtons.OnCarMarketButtonTap", "wait 1");
        Assert.True(Car("CarInstagram").IsUnlocked);

        // 450 is short of the 500 for car 3 and of the price of a random unlock, so the gems, the
        // locks and the selected car all stay as they were.
        Do("tap MarketCarItem.BuyButtonPressed 3", "tap MarketHandler.UnlockRandomPressed");
        Assert.Equal(450, Gems);
        Assert.False(Car("CarLightning").IsUnlocked);
        Assert.Equal(1, CarUserDataManager.Instance.SelectedCarId);

        // Car 5 needs five watched ads; the fifth unlocks it and selects it.
        for (int i = 0; i < 4; i++) Do("tap MarketCarItem.VideoButtonPressed 5");
        Assert.False(Car("CarRetro").IsUnlocked);
        Do("tap MarketCarItem.VideoButtonPressed 5");
        Assert.True(Car("CarRetro").IsUnlocked);
        Assert.Equal(5, CarUserDataManager.Instance.SelectedCarId);

        // Two bonus taps add 25 each, so 450 + 50 = 500, and the random unlock spends all 500 on
        // exactly one of the three cars.
        Do("tap RubyBonusButton.OnTap", "tap RubyBonusButton.OnTap", "wait 1", "tap MarketHandler.UnlockRandomPressed");
        Assert.Equal(0, Gems);
        Assert.Single(new[] { "CarRuby", "CarLightning", "CarPink" }, k => Car(k).IsUnlocked);

        // The Instagram button of item 11 unlocks the Instagram ruby car, while the VIP car stays
        // locked.
        Do("tap MarketCarItem.InstagramButtonPressed 11", "wait 1");
        Assert.True(Car("CarInstagramRuby").IsUnlocked);
        Assert.False(Car("CarNeon").IsUnlocked);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheGemBonusButtonPaysTenTimesAWindow()
    {
        LaunchReturning();
        Do("tap MenuButtons.OnCarMarketButtonTap", "wait 1");
        // Ten taps at 25 give 250; after that the button is gone, even when the market is
        // reopened.
        for (int i = 0; i < 10; i++) Do("tap RubyBonusButton.OnTap");
        Assert.Equal(250, Gems);
        Assert.Null(Object.FindObjectOfType<RubyBonusButton>());
        Do("tap PopupMarket.CloseButtonPressed", "wait 1", "tap MenuButtons.OnCarMarketButtonTap", "wait 1");
        Assert.Null(Object.FindObjectOfType<RubyBonusButton>());

        // A saved Timestamp just over a day old opens a new window, so one more tap gives 275.
        Launch(false, "Timestamp", Ago(1.01));
        Do("tap MenuButtons.OnCarMarketButtonTap", "wait 1", "tap RubyBonusButton.OnTap");
        Assert.Equal(275, Gems);
        Assert.Empty(Errors);
    }

    [Fact]
    public void VIPTurnsOnAtTenAdsAndThenDoublesRewards()
    {
        LaunchReturning("Currency", "0");
        Assert.True(GameManager.Instance.VIPButton.activeSelf);
        Do("tap MenuButtons.OnVipButtonTap", "wait 1");
        // Each purchase tap counts one ad towards 10; at nine the price text reads 9 / 10 and the
        // subscription is still off.
        for (int i = 0; i < 9; i++) Do("tap PopupVIP.OnPurchaseButtonTap");
        Assert.Equal("9 / 10", GameObject.Find("buttonPriceText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(PurchaseManager.Instance.IsSubActive);
        Assert.False(Car("CarNeon").IsUnlocked);
        Do("tap PopupVIP.OnPurchaseButtonTap", "wait 1");
        Assert.True(PurchaseManager.Instance.IsSubActive);
        Assert.Equal(new[] { "PopupVIPComplete" }, Popups());
        Assert.False(GameManager.Instance.VIPButton.activeSelf);
        Assert.True(Car("CarNeon").IsUnlocked);

        // With the subscription on, the day-one reward of 20 is paid twice, giving 40.
        Launch(false, "ClaimedDay", 0);
        Assert.False(GameManager.Instance.VIPButton.activeSelf);
        Do("tap DailyRewardsPopup.OKButtonPressed", "wait 3");
        Assert.Equal(2 * 20, Gems);
        Assert.Empty(Errors);
    }

    [Fact]
    public void SettingsSoundAndHapticsAreKeptAcrossRunsAndTheConsentButtonReopensTheDialog()
    {
        LaunchReturning();
        Do("tap SettingsPanel.OnSettingsButtonTap", "wait 1");
        Assert.True(Switch("SoundButton") && Switch("HapticButton"));
        // Each tap toggles its switch, and turning sound off sets the listener volume to 0.
        Do("tap SettingsPanel.OnMusicButtonTap", "tap SettingsPanel.OnHapticButtonTap");
        Assert.Equal(0, AudioListener.volume);
        Assert.False(Switch("SoundButton") || Switch("HapticButton"));
        // A second settings tap closes the panel, so its buttons cannot be found; a third tap
        // opens it again with all of them.
        Do("tap SettingsPanel.OnSettingsButtonTap", "wait 1");
        Assert.False(Shown("SoundButton"));
        Do("tap SettingsPanel.OnSettingsButtonTap", "wait 1"); // reopened, every button is back
        Assert.True(Shown("HapticButton") && Shown("ConsentButton"));
        Assert.Equal(new Vector2(41, 41), ((RectTransform)GameObject.Find("ConsentButton").transform).sizeDelta);

        // Both switches come back off from the prefs file, and tapping them turns sound and
        // haptics on again.
        Launch(false);
        Assert.Equal(0, AudioListener.volume);
        Do("tap SettingsPanel.OnSettingsButtonTap", "wait 1");
        Assert.False(Switch("SoundButton") || Switch("HapticButton"));
        Do("tap SettingsPanel.OnMusicButtonTap", "tap SettingsPanel.OnHapticButtonTap");
        Assert.Equal(1, AudioListener.volume);
        Assert.False(RubyHapticManager.IsDisabled);
        Do("tap SettingsPanel.OnConsentButtonTap", "wait 1");
        Assert.Contains("CustomConsentDialogPopup", Popups());
        Assert.Empty(Errors);
    }

    static string[] Pages() => Object.FindObjectsOfType<CustomConsentDialogPageHandler>().Select(p => p.name).ToArray();

    [Fact]
    public void ConsentPagesLeadToTheChoiceWhichIsKeptAndApplied()
    {
        Launch(true);
        // The remote defaults are emptied, so int_ad_delay has a value after full consent (25) and
        // none after the partial consent in the next test.
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>());
        Assert.Equal(new[] { "IntroPage" }, Pages());
        Do("tap CustomConsentDialogPopup.IntroNextButtonPressed", "wait 1");
        Assert.Equal(new[] { "DetailPage" }, Pages());
        // Accepting with ads unchecked leads to the warning page, and its fix button returns to
        // the settings page.
        Do("tap CustomConsentDialogPopup.DetailNextButtonPressed", "wait 1", "tap CustomConsentDialogPopup.AdsCheckboxChange false",
            "tap CustomConsentDialogPopup.SettingsAcceptButtonPressed", "wait 1");
        Assert.Equal(new[] { "WarningPage" }, Pages());
        Do("tap CustomConsentDialogPopup.WarningFixButtonPressed", "wait 1");
        Assert.Equal(new[] { "SettingsPage" }, Pages());
        Do("tap CustomConsentDialogPopup.AdsCheckboxChange true", "tap CustomConsentDialogPopup.AnalyticsCheckboxChange true",
            "tap CustomConsentDialogPopup.SettingsAcceptButtonPressed", "wait 1");
        Assert.Empty(Popups());
        Assert.True(MaxSdkAndroid.HasUserConsent());
        Assert.True(TenjinSDKManager.Instance.BaseTenjin.OptedIn);
        Assert.Equal(25, FirebaseRemoteConfig.GetValue("int_ad_delay").DoubleValue);
        Assert.False(Shown("Banner"));

        // The choice is kept: the next launch goes straight to the daily reward, with consent
        // still given.
        Launch(false);
        Assert.Equal(new[] { "DailyRewardsPopup" }, Popups());
        Assert.True(MaxSdkAndroid.HasUserConsent());
        Assert.Empty(Errors);
    }

    [Fact]
    public void APartialConsentOptsOutAndMovesTheBanner()
    {
        Launch(true);
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>());
        var banner = GameObject.Find("Banner").GetComponent<RectTransform>();
        Assert.Equal(new Vector2(0, -75), banner.anchoredPosition);
        Do("tap CustomConsentDialogPopup.IntroNextButtonPressed", "wait 1", "tap CustomConsentDialogPopup.DetailNextButtonPressed", "wait 1",
            "tap CustomConsentDialogPopup.AdsCheckboxChange true", "tap CustomConsentDialogPopup.SettingsAcceptButtonPressed", "wait 1",
            "tap CustomConsentDialogPopup.WarningIUnderstandButtonPressed", "wait 1");
        Assert.Empty(Popups());
        Assert.True(MaxSdkAndroid.HasUserConsent());
        Assert.False(TenjinSDKManager.Instance.BaseTenjin.OptedIn);
        Assert.StartsWith("not contains key", FirebaseRemoteConfig.GetValue("int_ad_delay").StringValue);
        Assert.True(Shown("Banner"));
        Assert.Equal(new Vector2(0, -75), banner.anchoredPosition);

        // The partial choice, the shown banner and the opt-out all hold on the next launch.
        Launch(false);
        Assert.Equal(new[] { "DailyRewardsPopup" }, Popups());
        Assert.True(Shown("Banner"));
        Assert.False(TenjinSDKManager.Instance.BaseTenjin.OptedIn);
        Assert.Empty(Errors);
    }

    [Fact]
    public void LinksInTheConsentDialogAndTheVIPPopupOpenInTheInAppBrowser()
    {
        Launch(true);
        // A link line has the host report that link id under the pointer, which the stub's
        // FindIntersectingLink matches; the two taps on the google link give only one open in the
        // log.
        Do("link google", "tap CustomConsentDialogLinkHandler.OnPointerClick", "tap CustomConsentDialogLinkHandler.OnPointerClick",
            "link tenjin", "tap CustomConsentDialogLinkHandler.OnPointerClick");
        Do("tap CustomConsentDialogPopup.IntroOKButtonPressed", "wait 1", "tap MenuButtons.OnVipButtonTap", "wait 1",
            "link id_1", "tap OpenHyperlinks.OnPointerClick");
        // Only the in-app browser's lines are compared, in the order they were logged.
        Assert.Equal(new[] {
            "InAppBrowser: open https://policies.google.com/privacy",
            "InAppBrowser: open https://www.tenjin.io/privacy/",
            "InAppBrowser: open http://publisher.example/terms/subscriptionsd.html" },
            Log.Where(l => l.StartsWith("InAppBrowser")));
        Assert.Empty(Errors);
    }
}
