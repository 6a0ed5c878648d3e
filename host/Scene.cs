// The game scene's builder, registered as "GameScene": the objects, prefabs and data assets a Unity
// scene file would hold, with their serialized references set as the scene file would set them.
// Unset references are filled with fresh children (SceneKit.Fill); art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    /// <summary>
    /// Every top-level object that Root makes, in the order made. Build activates all of them
    /// except the prefab holder.
    /// </summary>
    static List<GameObject> roots;
    /// <summary>
    /// Components queued by C. Their still-null references are filled only after the whole scene
    /// exists, so any field already given by Set is kept.
    /// </summary>
    static List<Component> toFill;
    static GameObject prefabs; // inactive holder: its (active) children are the prefabs the scripts Instantiate
    /// <summary>
    /// The UI root that World and Menus hang their panels on. It must exist before either of them
    /// runs.
    /// </summary>
    static Transform canvas;
    static Camera cam;
    static GameManager gm;
    static StartLine startLine;

    /// <summary>
    /// The order matters. Cars comes before Managers, which reads the car list. Popups comes before
    /// Managers and Menus, which take its templates. Managers makes gm before World and Menus set
    /// its fields. World makes cam and startLine, which Menus uses. Filling and activation come
    /// last, so every component first becomes active with all its references set.
    /// </summary>
    public static void Build()
    {
        // The lists are new on every build, so a second build does not fill or activate the
        // objects of an earlier scene.
        roots = new List<GameObject>();
        toFill = new List<Component>();
        prefabs = Root("Prefabs");
        cars = Cars();
        Popups();
        Managers();
        canvas = Root("Canvas", true).transform;
        World();
        Menus();
        // Fill touches only fields that are still null, so every explicit Set made above survives
        // this pass.
        foreach (var c in toFill) Prepare(c);
        // The prefab holder stays inactive, so its children take no part in the scene themselves
        // and serve only as templates.
        foreach (var r in roots) if (r != prefabs) r.SetActive(true);
    }

    // A top-level object, built inactive and activated once the whole scene is in place.
    static GameObject Root(string name, bool ui = false)
    {
        // A top-level object has no parent. A RectTransform comes only from the ui flag.
        var go = Obj(name, (Component)null, ui);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    // Adds a T whose unset references are filled once the scene is built.
    static T C<T>(GameObject go) where T : Component
    {
        // Reuses a T already on the object instead of adding a second one. Either way the
        // component is queued for filling.
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        toFill.Add(c);
        return c;
    }

    /// <summary>
    /// The child is named after the type unless a name is given, and UI types get a RectTransform.
    /// </summary>
    static T C<T>(Component parent, string name = null) where T : Component => C<T>(Obj(name ?? typeof(T).Name, parent, IsUI(typeof(T))));
    static T R<T>(string name = null, bool ui = false) where T : Component => C<T>(Root(name ?? typeof(T).Name, ui));
    // Adds a T that is set only by hand.
    static T A<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
    /// <summary>
    /// Returns the same object, so it can be nested inside Set and other calls.
    /// </summary>
    static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// Position and rotation are local to the parent. Rotation is in degrees about z, and z
    /// position is always 0.
    /// </summary>
    static Transform At(GameObject parent, string name, float x, float y, float rotation = 0, bool ui = false)
    {
        var t = Obj(name, parent, ui).transform;
        t.localPosition = new Vector3(x, y, 0);
        t.localEulerAngles = new Vector3(0, 0, rotation);
        return t;
    }

    static void Managers()
    {
        // Set throws MissingMemberException when a field name is found neither on the type nor on
        // its base types, so each name here must match a field of the script.
        Set(R<SDKManager>(), "m_SDKType", SDKType.AD, "UpdateToQuit", true, "IsUpdateShowBanner", true, "UpdateShowBannerTime", 30f);
        // The car list must already exist, which is why Build calls Cars before Managers.
        R<CarUserDataManager>().carDetails.List.AddRange(cars);
        R<CarLoadingManager>();
        R<ObjectPooler>().ItemsToPool = PoolItems();
        R<ObjectPoolerCleaner>();

        var clips = new ReorderableList_AudioClip();
        var groups = new ReorderableList_AudioMixerGroup();
        // Adds one blank clip and one blank mixer group per AudioTypes value, in the order
        // GetValues returns them (by value). The (int) index below finds a type's clip when the
        // values run from zero without gaps.
        foreach (AudioTypes t in Enum.GetValues(typeof(AudioTypes)))
        {
            clips.Add(Blank<AudioClip>(t.ToString()));
            groups.Add(Blank<UnityEngine.Audio.AudioMixerGroup>(t + "Group"));
        }
        // The sounds that last while the rope is on or the car drifts are longer than a drift.
        clips[(int)AudioTypes.LightningShock].length = 4f;
        Set(R<SoundManager>(), "clips", clips, "groups", groups,
            "tireScreechingClips", new List<AudioClip> { new AudioClip("TireScreech1", 4f), new AudioClip("TireScreech2", 4f) });

        // Popups are shown under the popup manager, on its own canvas (OpenHyperlinks looks it up).
        var popupManager = R<PopupManager>("PopupCanvas", true);
        A<Canvas>(popupManager.gameObject);
        // The popup background starts inactive.
        Set(popupManager, "background", Inactive(Obj("Background", popupManager)));

        // The popup templates come from Popups, which Build runs before Managers, so none of them
        // is null here.
        Set(R<PurchaseManager>(), "loadingPopupTemplate", loadingPopup);
        R<AdsManager>();
        R<MissionsManager>().Missions = Missions();
        // The 86400 has the UL suffix because reflection's SetValue throws when the boxed type
        // differs from the field's type; 86400 seconds is 24 hours. The car images are those of
        // the DailyReward setups, in list order.
        Set(R<DailyRewardsManager>(), "DailyRewards", new List<int> { 20, 40, 60, 80, 100 }, "DailyRewardsTimerSeconds", 86400UL,
            "DailyCarImages", cars.Where(c => c.UnlockType == CarUnlockType.DailyReward).Select(c => c.Image).ToList(),
            "popupTemplate", dailyRewardsPopup);
        R<TenjinSDKManager>();
        Set(R<CustomConsentDialogManager>(), "consentDialogTemplate", consentPopup);
        R<FirebaseManager>();
        R<GameCenterManager>();
        // Kept for World and Menus, which set its camera, shake, panels and other fields.
        gm = R<GameManager>();
        gm.GameSettings = Settings();
    }

    static void World()
    {
        // The follow moves the rig; the shake moves the camera inside it.
        var rig = Root("CameraRig");
        rig.transform.position = new Vector3(0, 4, -10);
        var camObj = Obj("Main Camera", rig);
        camObj.tag = "MainCamera";
        cam = C<Camera>(camObj);
        // An orthographic size of 8.5 shows 17 world units of height.
        cam.orthographicSize = 8.5f;
        var zoom = C<LevelChangerUIHandler>(camObj);
        // The zoom handler and the background handler both point at the same camera on this
        // object.
        Set(zoom, "currentCamera", cam, "camBackground", Set(C<BackgroundHandler>(camObj), "targetCamera", cam));
        Set(gm, "cameraZoom", zoom, "shake", C<Shake>(camObj));

        startLine = C<StartLine>(Root("StartLine"));
        startLine.transform.position = new Vector3(0, 8, 0);
        // The 3 by 0.5 trigger is as wide as a straight road piece from ScenePrefabs.
        var box = A<BoxCollider2D>(startLine.gameObject);
        box.isTrigger = true;
        box.size = new Vector2(3, 0.5f);
        // The follow component sits on the rig, not the camera, matching the split the comment
        // above describes.
        Set(startLine, "cameraFollow", C<Camera2DFollow>(rig));

        var racing = R<RacingManager>();
        // The high score line is a child of the racing manager and starts inactive.
        var highScoreLine = C<GarnoNo.ObstacleSystem.HighScoreLine>(racing, "HighScoreLine");
        Inactive(highScoreLine.gameObject);
        var topPanel = C<TopPanel>(canvas, "TopPanel");
        Set(topPanel, "barWidth", 500f);
        Set(racing, "levelChanger", zoom, "topPanel", topPanel,
            "perfectText", C<PerfectText>(canvas, "PerfectText"), "perfectLight", C<PerfectLightHandler>(canvas, "PerfectLight"),
            "highScoreLine", highScoreLine);

        var factory = R<CarFactory>();
        var ranking = C<PlayerRankingIndicatorHandler>(canvas, "RankingIndicator");
        Inactive(ranking.gameObject);
        // Four spawn points stacked on the factory at heights 1.5, 3, 4.5 and 6, named SpawnPoint0
        // to SpawnPoint3.
        Set(factory, "spawnPoints", new[] { 1.5f, 3f, 4.5f, 6f }.Select((y, i) => At(factory.gameObject, "SpawnPoint" + i, 0, y)).ToArray(),
            "rankingIndicator", ranking);
    }

    static void Menus()
    {
        var currency = C<Currency>(canvas, "CurrencyPanel");
        var rubyFlow = C<RubyFlowHandler>(canvas, "RubyFlow");
        Set(rubyFlow, "rubyTemplate", Inactive(C<Image>(rubyFlow, "Ruby").gameObject));
        Set(currency, "uiCamera", cam, "rubyFlow", rubyFlow);
        gm.CurrencyPanel = currency;

        var startMenu = C<StartMenu>(canvas, "StartMenu");
        var menuButtons = C<MenuButtons>(startMenu, "MenuButtons");
        // Makes one button per name, each with its own inactive Notification child, in the order
        // given.
        List<MenuButtonItem> Items(params string[] names) => names.Select(n =>
        {
            var item = C<MenuButtonItem>(menuButtons, n);
            Set(item, "notification", Inactive(Obj("Notification", item)));
            return item;
        }).ToList();
        var unlockedText = C<TextMeshProUGUI>(menuButtons, "UnlockedText");
        Inactive(unlockedText.gameObject);
        Set(menuButtons, "leftButtons", Items("MarketButton", "NoAdsButton"), "rightButtons", Items("MissionsButton", "LeaderboardButton"),
            "missionsPopupTemplate", missionsPopup, "vipPopupTemplate", vipPopup, "popupMarketTemplate", marketPopup,
            "currency", currency, "unlockedText", unlockedText);
        // The canvas group sits on the start menu's own object, not on a child.
        Set(startMenu, "canvasGroup", C<CanvasGroup>(startMenu.gameObject), "menuButton", menuButtons, "startLine", startLine);
        gm.VIPButton = C<Button>(startMenu, "VIPButton").gameObject;

        var settings = C<SettingsPanel>(canvas, "SettingsPanel");
        // Each button comes back as its RectTransform, the form these panel fields take. Only
        // animated buttons get an Animator, so the restore button has none.
        RectTransform Btn(string name, bool animated)
        {
            var b = C<Button>(settings, name);
            if (animated) A<Animator>(b.gameObject);
            return (RectTransform)b.transform;
        }
        // The sound sprites are indexed off first, then on.
        Set(settings, "soundSprits", new[] { Blank<Sprite>("SoundOff"), Blank<Sprite>("SoundOn") },
            "soundButton", Btn("SoundButton", true), "hapticButton", Btn("HapticButton", true),
            "restoreButton", Btn("RestoreButton", false), "consentButton", Btn("ConsentButton", true));

        var tutorial = C<Tutorial>(canvas, "Tutorial");
        // The tutorial starts fully transparent while its object stays active.
        C<CanvasGroup>(tutorial.gameObject).alpha = 0;
        Set(tutorial, "tapAndHold", Inactive(Obj("TapAndHold", tutorial)), "hold", Inactive(Obj("Hold", tutorial)),
            "release", Inactive(Obj("Release", tutorial)));

        var comment = C<ThrowCommentHandler>(canvas, "ThrowComment");
        // The comment panel starts 640 units to the left, squashed to zero height.
        comment.transform.localPosition = new Vector3(-640, 0, 0);
        comment.transform.localScale = new Vector3(1, 0, 1);
        // Each rating text holds its word, is named with a "Text" suffix and starts inactive.
        Text Comment(string text)
        {
            var t = C<Text>(comment, text + "Text");
            t.text = text;
            Inactive(t.gameObject);
            return t;
        }
        Set(comment, "perfectText", Comment("Perfect"), "greatText", Comment("Great"), "goodText", Comment("Good"));

        var resume = C<TextMeshProUGUI>(canvas, "ResumeCountdown");
        // Only the text component is disabled; its object stays active.
        resume.enabled = false;

        var endGame = C<EndGameScript>(canvas, "EndGamePanel");
        C<CanvasGroup>(endGame.gameObject).alpha = 0;
        // The continue panel is a child of the end-game panel. Both start transparent and
        // inactive.
        var continuePanel = C<ContinuePanel>(endGame, "ContinuePanel");
        C<CanvasGroup>(continuePanel.gameObject).alpha = 0;
        Set(continuePanel, "loadingPopupTemplate", loadingPopup);
        Set(endGame, "continuePanel", continuePanel);
        Inactive(continuePanel.gameObject);
        Inactive(endGame.gameObject);

        var banner = C<ConsentBannerHandler>(canvas, "ConsentBanner");
        Set(banner, "banner", C<UIConsentBannerMoveHandler>(banner, "Banner").gameObject);

        var endRace = C<EndRaceScript>(canvas, "EndRacePanel");
        var completed = C<RaceCompletedPanelHandler>(endRace, "RaceCompletedPanel");
        // Four result texts, Result1 to Result4, one per spawn point the factory has.
        Set(completed, "resultTexts", Enumerable.Range(1, 4).Select(i => C<TextMeshProUGUI>(completed, "Result" + i)).ToList());
        Set(endRace, "raceCompletedPanel", completed);

        // The rating popup template is made here as a child of the prefab holder.
        Set(gm, "endGamePanel", endGame, "endRacePanel", endRace, "tutorial", tutorial,
            "continuePanel", continuePanel, "resumeCountdownText", resume, "startMenu", startMenu,
            "vipPopupTemplate", vipPopup, "rateUsPopupTemplate", Prefab<PopupRating>("RatingPopup"), "consentBanner", banner);
    }
}
