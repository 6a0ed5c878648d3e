// The prefabs of the game scene: popup templates, the market item, and the pooled objects (roads,
// cars, pin joints, rubies, trails, drifting points, sound objects, mission buttons).
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.CustomConsentDialog;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    /// <summary>
    /// Popup templates are set by Popups and read by Managers and Menus, so Popups must run before
    /// both.
    /// </summary>
    static PopupLoading loadingPopup;
    static PopupVIP vipPopup;
    static MissionsPopup missionsPopup;
    static PopupMarket marketPopup;
    static DailyRewardsPopup dailyRewardsPopup;
    static CustomConsentDialogPopup consentPopup;

    /// <summary>
    /// A prefab is a child of the inactive holder and is queued for filling. Popups always get a
    /// RectTransform, even when IsUI does not count their type as UI.
    /// </summary>
    static T Prefab<T>(string name) where T : Component => C<T>(Obj(name, prefabs, IsUI(typeof(T)) || typeof(PopupBase).IsAssignableFrom(typeof(T))));

    static void Popups()
    {
        loadingPopup = Prefab<PopupLoading>("LoadingPopup");

        vipPopup = Prefab<PopupVIP>("VIPPopup");
        var terms = C<TextMeshProUGUI>(vipPopup, "TermsText");
        // The text holds two link tags with ids id_1 and id_2, the kind of id a host "link"
        // command names.
        terms.text = "By watching you agree to the <link=\"id_1\">Terms of Use</link> and the <link=\"id_2\">Privacy Policy</link>.";
        C<OpenHyperlinks>(terms.gameObject);
        Set(vipPopup, "popupVIPCompleteTemplate", Prefab<PopupVIPComplete>("VIPCompletePopup"));

        missionsPopup = Prefab<MissionsPopup>("MissionsPopup");
        var scroll = C<ScrollRect>(missionsPopup, "Scroll");
        // The same RectTransform serves as the scroll's content and as the popup's missionsList.
        scroll.content = (RectTransform)Obj("MissionsList", scroll).transform;
        Set(missionsPopup, "scroll", scroll, "missionsList", scroll.content);

        var item = Prefab<MarketCarItem>("MarketCarItem");
        // The selected icon is a child carrying an Animator, and the field holds its GameObject.
        Set(item, "selectedIcon", A<Animator>(Obj("SelectedIcon", item)).gameObject);
        marketPopup = Prefab<PopupMarket>("MarketPopup");
        var market = C<MarketHandler>(marketPopup, "Market");
        var content = (RectTransform)Obj("Content", market).transform;
        // The scroll rect sits on the market object itself and scrolls the Content child that also
        // goes to contentTransform.
        C<ScrollRect>(market.gameObject).content = content;
        var bonus = C<RubyBonusButton>(marketPopup, "RubyBonusButton");
        Set(market, "contentTransform", content, "marketButtonTemplate", item, "rubyBonusButton", bonus);
        // Both the market and the popup refer to the same bonus button.
        Set(marketPopup, "marketHandler", market, "rubyBonusButton", bonus);

        // Five day tiles; only the fifth has a car group, so only it can show a car.
        dailyRewardsPopup = Prefab<DailyRewardsPopup>("DailyRewardsPopup");
        var rewardPanel = Obj("RewardPanel", dailyRewardsPopup);
        // The days are prepared at once and added with A, not C, so they stay out of the later
        // fill pass. That is why the carGroup cleared on the first four is not made again.
        var days = Enumerable.Range(1, 5).Select(day => Prepare(A<DailyRewardButton>(Obj("Day" + day, rewardPanel)))).ToList();
        foreach (var day in days.Take(4)) Set(day, "carGroup", null);
        var carPanel = Inactive(Obj("CarUnlockedPanel", dailyRewardsPopup));
        Set(dailyRewardsPopup, "buttons", days, "rewardPanel", rewardPanel, "carUnlockedPanel", carPanel,
            "carGroup", Obj("CarGroup", carPanel), "carUnlockedText", Obj("CarUnlockedText", carPanel));

        consentPopup = Prefab<CustomConsentDialogPopup>("ConsentDialogPopup");
        // Each page is an inactive child. The Needs table gives its page handler a CanvasGroup
        // when it is prepared.
        CustomConsentDialogPageHandler Page(string name) => C<CustomConsentDialogPageHandler>(Inactive(Obj(name, consentPopup)));
        var settingsPage = Page("SettingsPage");
        var policy = C<TextMeshProUGUI>(consentPopup, "PolicyText");
        policy.text = "<color=#{1}>{0}</color> shows ads from <link=\"applovin-privacy\">AppLovin</link> partners such as "
            + "<link=\"google\">Google</link> and <link=\"facebook\">Facebook</link>, and measures play with "
            + "<link=\"tenjin\">Tenjin</link> and <link=\"gameanalytics\">GameAnalytics</link>.";
        // The link handler sits on the same object as the policy text.
        C<CustomConsentDialogLinkHandler>(policy.gameObject);
        // The two toggles are children of the settings page.
        Set(consentPopup, "introPage", Page("IntroPage"), "detailPage", Page("DetailPage"), "settingsPage", settingsPage,
            "warningPage", Page("WarningPage"), "adsToggle", C<Toggle>(settingsPage, "AdsToggle"),
            "analyticsToggle", C<Toggle>(settingsPage, "AnalyticsToggle"));
    }

    /// <summary>
    /// Every pool may grow past its amount. The key is empty unless given; the cars pass their type
    /// name.
    /// </summary>
    static ObjectPoolItem Pool(PoolableObject prefab, int amount, string key = "") =>
        new ObjectPoolItem { ObjectToPool = prefab, AmountToPool = amount, Key = key, ShouldExpand = true };

    static List<ObjectPoolItem> PoolItems()
    {
        // The pin joint prefab has a static body with a hinge. Its PinJoint is added with A, so
        // the fill pass leaves that component's fields as they are.
        var pinJoint = Obj("PinJoint", prefabs);
        A<Rigidbody2D>(pinJoint).bodyType = RigidbodyType2D.Static;
        A<HingeJoint2D>(pinJoint);
        var ruby = Prefab<RubyItem>("RubyItem");
        CircleTrigger(ruby.gameObject, 0.4f);
        Set(ruby, "collectedAmount", A<TextMeshPro>(Obj("CollectedAmount", ruby, true)));
        var drifting = Prefab<DriftingPoint>("DriftingPoint");
        Set(drifting, "text", A<TextMeshPro>(drifting.gameObject));
        // Fourteen straights and six U-turns are pooled, and one each of the scaler and finish
        // roads. Each car type gets one car keyed by its type name: RetroCar uses FlamingCar, and
        // RainbowCar uses the plain Car.
        return new List<ObjectPoolItem>
        {
            Pool(Straight<RoadStraight>("RoadStraight", 6, true), 14),
            Pool(Turn(), 6),
            Pool(Straight<ScalerRoad>("ScalerRoad", 30, false), 1),
            Pool(Straight<FinishRoad>("FinishRoad", 12, false), 1),
            Pool(Car<Car>(CarTypes.NormalCar), 1, "NormalCar"),
            Pool(Car<LightningCar>(CarTypes.LightningCar), 1, "LightningCar"),
            Pool(Car<PinkCar>(CarTypes.PinkCar), 1, "PinkCar"),
            Pool(Car<FlamingCar>(CarTypes.RetroCar), 1, "RetroCar"),
            Pool(Car<Car>(CarTypes.RainbowCar), 1, "RainbowCar"),
            Pool(Car<NeonCar>(CarTypes.NeonCar), 1, "NeonCar"),
            Pool(A<PinJoint>(pinJoint), 4),
            Pool(ruby, 12),
            Pool(Prefab<WheelTrail>("WheelTrail"), 8),
            Pool(Prefab<SoundObject>("SoundObject"), 10),
            Pool(Prefab<MissionButton>("MissionButton"), 12),
            Pool(drifting, 2),
        };
    }

    /// <summary>
    /// The trigger's offset places the piece's area ahead of its origin. A straight of length 6 has
    /// offset (0, 3), so it covers y from 0 to 6.
    /// </summary>
    static GameObject Piece(string name, float width, float length, float offsetX, float offsetY)
    {
        var go = Obj(name, prefabs);
        go.tag = "Road";
        Trigger(go, width, length).offset = new Vector2(offsetX, offsetY);
        A<SpriteRenderer>(go).sortingLayerName = "Road";
        return go;
    }

    /// <summary>
    /// Returns the box so the caller can set its offset.
    /// </summary>
    static BoxCollider2D Trigger(GameObject go, float width, float height)
    {
        var box = A<BoxCollider2D>(go);
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        return box;
    }

    static void CircleTrigger(GameObject go, float radius)
    {
        var circle = A<CircleCollider2D>(go);
        circle.isTrigger = true;
        circle.radius = radius;
    }

    // A wall of the road piece: touching it kills the car.
    static GameObject Wall(GameObject road, float x, float y)
    {
        // x and y are local to the road piece.
        var wall = At(road, "Wall", x, y).gameObject;
        wall.tag = "RoadWall";
        return wall;
    }

    /// <summary>
    /// Makes two children: a faint text showing the point index and a 3 by 0.5 trigger tagged
    /// IndexPoint. The trigger's PointCollider refers to the text, and the text refers back to its
    /// road.
    /// </summary>
    static PointIndexText IndexPoint(GameObject road, RoadObject owner, float x, float y, float textX, float textY)
    {
        var textObj = At(road, "PointText", textX, textY, 0, true).gameObject;
        var text = A<TextMeshPro>(textObj);
        text.color = new Color(1, 1, 1, 0.35f);
        var index = A<PointIndexText>(textObj);
        index.Road = owner;
        Set(index, "text", text);
        var point = At(road, "Point", x, y).gameObject;
        point.tag = "IndexPoint";
        Trigger(point, 3, 0.5f);
        A<PointCollider>(point).PointIndex = index;
        return index;
    }

    static T Straight<T>(string name, float length, bool withIndexPoint) where T : RoadStraight
    {
        // The piece is 3 wide. Its walls sit at x −1.6 and 1.6, are 0.2 thick and run the full
        // length.
        var go = Piece(name, 3, length, 0, length / 2);
        var road = A<T>(go);
        var end = At(go, "End", 0, length);
        Trigger(Wall(go, -1.6f, length / 2), 0.2f, length);
        Trigger(Wall(go, 1.6f, length / 2), 0.2f, length);
        // One End transform at (0, length) serves as end, perfect and pivot point. Only pieces
        // built with an index point get one, at y 5.75 with its text at y 3; for the 6-long
        // straight that is just short of the end.
        Set(road, "endPoint", end, "perfectPoint", end, "pivotPoint", end,
            "indexPoints", withIndexPoint ? new[] { IndexPoint(go, road, 0, 5.75f, 0, 3) } : new PointIndexText[0]);
        return road;
    }

    // The U-turn: 180° round a pin at the centre-line radius 3.305.
    static FullTurnRoad Turn()
    {
        const float r = 3.305f;
        // The area spans from the pin out to the outer edge: 3.305 + 1.5 = 4.805 high and twice
        // that, 9.61, wide. The offset (3.305, 2.4025) centres it over the pin, so x runs from
        // −1.5 to 8.11.
        var go = Piece("FullTurnRoad", 9.61f, 4.805f, r, 2.4025f);
        var road = A<FullTurnRoad>(go);
        // The pin sits at (r, 0), the centre of the turn.
        var pinObj = At(go, "Pin", r, 0).gameObject;
        A<SpriteRenderer>(pinObj);
        // The outer wall is a row of circles (a turned box would lie across the road in a mirrored piece).
        for (int k = 0; k <= 36; k++)
        {
            // There are 37 circles, from 0° to 180° in 5° steps, each 5.155 from the pin: k = 0 is
            // at (−1.85, 0), k = 18 at (3.305, 5.155) and k = 36 at (8.46, 0). Their inner edges
            // lie at 5.155 − 0.35 = 4.805.
            float rad = 5 * k * Mathf.Deg2Rad;
            CircleTrigger(Wall(go, r - 5.155f * Mathf.Cos(rad), 5.155f * Mathf.Sin(rad)), 0.35f);
        }
        // The inner wall is one circle of radius 1.7 around the pin.
        CircleTrigger(Wall(go, r, 0), 1.7f);
        // Three guide triggers on their own layers: one just before the start, one late in the
        // turn and one at the exit (2r, 0).
        foreach (var (name, layer, x, y) in new[] { ("FlingGuide", "AIFlingGuide", 0f, -0.5f),
            ("EarlyReleaseGuide", "AIEarlyReleaseGuide", 6.30f, 1.40f), ("ReleaseGuide", "AIReleaseGuide", 2 * r, 0f) })
        {
            var guide = At(go, name, x, y).gameObject;
            guide.layer = LayerMask.NameToLayer(layer);
            CircleTrigger(guide, 0.5f);
        }
        // The piece ends at (6.61, 0), turned 180°. The perfect point lies 0.5 above the end, and
        // the pivot is the pin. The perfect band runs from 2.8 to 3.8 around the 3.305 centre
        // line.
        Set(road, "endPoint", At(go, "End", 2 * r, 0, 180), "perfectPoint", At(go, "Perfect", 2 * r, 0.5f), "pivotPoint", At(go, "Pivot", r, 0),
            "innerPerfectRadius", 2.8f, "outerPerfectRadius", 3.8f, "perfectEndPointDistance", 1.2f, "pin", A<Pin>(pinObj),
            "indexPoints", new[] { IndexPoint(go, road, 2 * r, 0.75f, r, r) });
        return road;
    }

    static T Car<T>(CarTypes type) where T : Car
    {
        var go = Obj(type.ToString(), prefabs);
        go.tag = "Car";
        // Each car has the Car tag and layer, a 0.4 collider and a body with zero gravity scale.
        go.layer = LayerMask.NameToLayer("Car");
        A<SpriteRenderer>(go).sortingLayerName = "Car";
        A<Rigidbody2D>(go).gravityScale = 0;
        A<CircleCollider2D>(go).radius = 0.4f;
        var car = C<T>(go);
        // The rope is a child named Rope; the LightningCar and its subclasses get a RopeLightning.
        Rope rope = car is LightningCar ? C<RopeLightning>(go.transform, "Rope") : C<Rope>(go.transform, "Rope");
        var ropeSprite = A<SpriteRenderer>(rope.gameObject);
        // The rope sprite is 0.1 wide and starts with zero length.
        ropeSprite.size = new Vector2(0.1f, 0);
        Set(car, "leftWheelPosition", At(go, "LeftWheel", -0.25f, -0.35f), "rightWeelPosition", At(go, "RightWheel", 0.25f, -0.35f),
            "rope", rope);
        // Only the NeonCar and its subclasses get the rope colour fields.
        if (car is NeonCar)
            Set(car, "ropeSpriteRenderer", ropeSprite, "normalRopeColor", Color.white, "perfectRopeColor", new Color(1f, 0.4f, 0.9f));
        return car;
    }
}
