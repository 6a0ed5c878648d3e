// The library parts: the scene's object pool; the parts the game scene does not use are
// built from the least objects they need, as a scene would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.Economy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class LibraryTests
{
    /// <summary>
    /// Builds the full game scene with no prefs file and runs two frames, then hands back the pool
    /// the scene holds; the pool tests read it only after these frames.
    /// </summary>
    static ObjectPooler StartScene()
    {
        Fresh.Engine();
        GameHost.Start(null);
        GameHost.Frames(2);
        return ObjectPooler.Instance;
    }

    [Fact]
    public void PoolHandsOutTakesBackAndTheCleanerRecallsAll()
    {
        var pooler = StartScene();
        var road = new GameObject("Road").transform;
        var a = pooler.GetPooledObject<WheelTrail>();
        var b = pooler.GetPooledObject<WheelTrail>();
        Assert.NotSame(a, b);
        Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf);
        a.transform.SetParent(road);
        b.transform.SetParent(road);

        // Deactivate hands b back: it is switched off and put under the pooler again, and the next
        // request gives that same object back.
        b.Deactivate();
        Assert.False(b.gameObject.activeSelf);
        Assert.Same(pooler.transform, b.transform.parent);
        Assert.Same(b, pooler.GetPooledObject<WheelTrail>());

        // Adding the cleaner is enough: the asserts right after it show that a, which was never
        // deactivated, and b are both off and back under the pooler.
        new GameObject("ObjectPoolerCleaner").AddComponent<ObjectPoolerCleaner>(); // wakes as on a scene load
        Assert.All(new[] { a, b }, t => Assert.False(t.gameObject.activeSelf));
        Assert.All(new[] { a, b }, t => Assert.Same(pooler.transform, t.transform.parent));
        Assert.Empty(Errors);
    }

    [Fact]
    public void PoolExpandsOnlyWhenAllowedAndKeepsKeysApart()
    {
        var pooler = StartScene();
        // Counts by exact type, so objects of a subclass do not add to the count of their base
        // type.
        int Count<T>() => pooler.PooledObjects.Count(o => o.GetType() == typeof(T));
        int trails = Count<WheelTrail>();
        // One request more than the pool holds: with 10 trails the loop asks 11 times and keeps
        // every object out, so an expanding item must grow by exactly one, to 11.
        for (int i = 0; i <= trails; i++) Assert.NotNull(pooler.GetPooledObject<WheelTrail>());
        Assert.Equal(trails + 1, Count<WheelTrail>());

        int index = pooler.ItemsToPool.FindIndex(item => item.ObjectToPool is DriftingPoint);
        var points = pooler.ItemsToPool[index];
        points.ShouldExpand = false;
        // The changed entry is written back into the list so that the pool sees ShouldExpand off.
        pooler.ItemsToPool[index] = points;
        for (int i = 0; i < points.AmountToPool; i++) Assert.NotNull(pooler.GetPooledObject<DriftingPoint>());
        // With expansion off, the request past AmountToPool gives null instead of a new object,
        // and the one error the test allows comes from that request.
        Assert.Null(pooler.GetPooledObject<DriftingPoint>());
        Assert.Equal(points.AmountToPool, Count<DriftingPoint>());
        Assert.Single(Errors);

        Assert.Equal("RainbowCar", pooler.GetPooledObject<Car>("RainbowCar").Key);
        // Spaces round the key do not matter: the lookup still finds the NormalCar item.
        Assert.Equal("NormalCar", pooler.GetPooledObject<Car>(" NormalCar ").Key);
    }

    /// <summary>
    /// Every item saves under the key "Engine", so a second item made in the same test reads the
    /// first item's level back from PlayerPrefs.
    /// </summary>
    static UpgradeableItem<UpgradeableItemSetup> Item(Action<UpgradeableItemSetup> set = null)
    {
        var setup = ScriptableObject.CreateInstance<UpgradeableItemSetup>();
        setup.SaveKey = "Engine";
        setup.PowerMultiplierLevels = new List<int>();
        set?.Invoke(setup);
        return new UpgradeableItem<UpgradeableItemSetup> { Setup = setup };
    }

    [Fact]
    public void UpgradeableItemPricesAndPowersPerLevelAndKeepsTheLevel()
    {
        Fresh.Engine();
        var item = Item();
        Assert.Equal(-1, item.CurrentLevel);
        Assert.Equal(100, item.GetCurrentPrice());
        Assert.Equal(100, item.GetCurrentPower());
        // Levels count from -1, so two increases reach level 1.
        item.IncreaseLevel();
        item.IncreaseLevel();
        Assert.Equal(110, item.GetCurrentPrice(), 3);
        Assert.Equal(200, item.GetCurrentPower());
        Assert.Equal(1, Item().CurrentLevel); // read back from PlayerPrefs
    }

    [Fact]
    public void UpgradeableItemLimitsMultipliersAndFormulas()
    {
        Fresh.Engine();
        var item = Item(s => { s.MaxLevel = 3; s.PowerMultiplierLevels = new List<int> { 2, 4 }; });
        Assert.Equal(400, item.GetMaxPower()); // below the first multiplier level: 100 + 100 * 3
        // Three increases go from -1 to 2, and level 2 already counts as completed for MaxLevel 3.
        for (int i = 0; i < 3; i++) item.IncreaseLevel();
        Assert.True(item.IsCompleted());
        Assert.Equal(500, item.GetCurrentPower()); // level 2, second stage: 100 + 100 * 2 * 2
        item.ResetLevel();
        Assert.False(item.IsCompleted());
        Assert.Equal(100, item.GetCurrentPower());

        // Both items save under "Engine", so without clearing the prefs the exponential item would
        // start from whatever level the item above saved.
        PlayerPrefs.DeleteAll();
        var exp = Item(s => { s.IsPowerExponential = true; s.PowerIncreaseValue = 2; s.PriceBaseValue = 0.5f; s.PriceMultiplier = 1; });
        for (int i = 0; i < 4; i++) exp.IncreaseLevel();
        Assert.Equal(800, exp.GetCurrentPower()); // 100 * 2^3
        Assert.Equal(3, exp.GetCurrentPrice());   // never below the level
    }

    [Fact]
    public void GetNameExceptGivesOtherNamesInMixedCases()
    {
        Fresh.Engine();
        var except = new List<string> { "Mario", "NOAH", "levi" };
        // 300 draws make it all but certain that each casing the asserts below look for shows up
        // at least once.
        var names = Enumerable.Range(0, 300).Select(_ => NameHelper.GetNameExcept(except)).ToList();
        Assert.All(names, n => Assert.Contains(NameHelper.AllNames, a => a.Equals(n, StringComparison.OrdinalIgnoreCase)));
        Assert.DoesNotContain(names, n => except.Contains(n, StringComparer.OrdinalIgnoreCase));
        Assert.Contains(names, n => n.Length > 2 && n == n.ToUpper());
        Assert.Contains(names, n => n.Length > 2 && n == n.ToLower());
        Assert.Contains(names, n => n != n.ToLower() && n != n.ToUpper());
    }

    [Fact]
    public void GetNameExceptNeverGivesAnExcludedName()
    {
        Fresh.Engine();
        // Every name but Coralie is excluded, and in upper case, so the exclusion has to ignore
        // case for Coralie to be the only answer.
        var allButOne = NameHelper.AllNames.Where(n => n != "Coralie").Select(n => n.ToUpper()).ToList();
        for (int i = 0; i < 20; i++) Assert.Equal("coralie", NameHelper.GetNameExcept(allButOne).ToLower());
        Assert.NotNull(NameHelper.GetNameExcept(NameHelper.AllNames)); // none left: still a name, no endless search
    }

    [Fact]
    public void TenjinKeepsOneSdkObjectPerKeyAndSecret()
    {
        StartScene();
        // The manager's base SDK object is the one cached for the game's key, and objects are
        // cached per key and secret pair.
        Assert.Same(Tenjin.getInstance("TENJIN_API_KEY"), TenjinSDKManager.Instance.BaseTenjin);
        var keyOnly = Tenjin.getInstance("lib-key");
        var withSecret = Tenjin.getInstance("lib-key", "secret");
        Assert.NotSame(keyOnly, withSecret);
        Assert.Equal(("lib-key", "secret"), (withSecret.ApiKey, withSecret.SharedSecret));
        // After the scene reloads and a frame runs, the cached objects are still alive and the
        // same lookups give the same objects back.
        GameManager.RestartGame(); // reloads the scene
        GameHost.Frames(1);
        Assert.True(keyOnly && withSecret); // kept across the load
        Assert.Same(keyOnly, Tenjin.getInstance("lib-key"));
        Assert.Same(withSecret, Tenjin.getInstance("lib-key", "secret"));
        Assert.NotSame(withSecret, Tenjin.getInstance("lib-key", "other"));
    }

    static OnScreenJoystick Joystick()
    {
        // Built without the game scene: only the engine and a joystick with an Image, plus a head
        // Image as its child.
        Fresh.Engine();
        var go = new GameObject("Joystick", typeof(RectTransform));
        go.AddComponent<Image>();
        var stick = go.AddComponent<OnScreenJoystick>();
        stick.JoystickHead = new GameObject("Head", typeof(RectTransform)).AddComponent<Image>();
        stick.JoystickHead.transform.SetParent(go.transform, false);
        return stick;
    }

    static void Drag(float x, float y, bool held = true, int frames = 1)
    {
        Input.SetMousePosition(new Vector3(x, y, 0));
        Input.SetMouseButton(0, held);
        GameHost.Frames(frames);
    }

    [Fact]
    public void JoystickHeadFollowsTheDragAndSmoothsBack()
    {
        var stick = Joystick();
        Drag(100, 100);
        Assert.True(stick.IsJoystickActive && stick.JoystickHead.enabled);
        // A drag of (24, -18) from the press at (100, 100) gives 24 / 50 = 0.48 and -18 / 50 =
        // -0.36, so the range is 50 and the head sits at the raw offset.
        Drag(124, 82);
        Assert.Equal(0.48f, stick.Horizontal, 4);
        Assert.Equal(-0.36f, stick.Vertical, 4);
        Assert.Equal(new Vector3(24, -18, 0), stick.JoystickHead.transform.localPosition);

        // After release the raw value is 0, but the smoothed value only moves down from 0.48 over
        // the next frames; 600 frames later both axes are 0 and smoothing has stopped.
        Drag(124, 82, held: false);
        Assert.False(stick.JoystickHead.enabled);
        Assert.Equal(0, stick.HorizontalRaw);
        Assert.InRange(stick.Horizontal, 0.4f, 0.48f);
        Drag(124, 82, held: false, frames: 600);
        Assert.Equal((0f, 0f), (stick.Horizontal, stick.Vertical));
        Assert.False(stick.IsSmoothing);
    }

    [Fact]
    public void JoystickHeadStaysInRangeAndTheBaseFollowsFarDrags()
    {
        var stick = Joystick();
        Drag(100, 100);
        // 60 is past the range of 50, so the head stops at (50, 0) and Horizontal is 1, while the
        // base stays put because 60 is within 1.5 x 50 = 75.
        Drag(160, 100); // past the range, within the follow distance
        Assert.Equal(new Vector3(50, 0, 0), stick.JoystickHead.transform.localPosition);
        Assert.Equal(1f, stick.Horizontal);
        Assert.Equal(new Vector2(100, 100), stick.StartPosition);
        Drag(300, 100); // the base moves up to 1.5 ranges behind the pointer
        // The pointer at 300 is 200 from the base, beyond 75, so the base is pulled to 300 - 75 =
        // 225.
        Assert.Equal(new Vector2(225, 100), stick.StartPosition);
        Assert.Equal(new Vector3(50, 0, 0), stick.JoystickHead.transform.localPosition);

        Drag(300, 100, held: false);
        stick.IsJoystickEnabled = false;
        Drag(0, 0);
        Assert.False(stick.IsJoystickActive);
    }

    [Fact]
    public void InputFieldPlaceholderHidesWhileSelected()
    {
        Fresh.Engine();
        var field = new GameObject("Field", typeof(RectTransform)).AddComponent<RGInputField>();
        field.placeholder = new GameObject("Placeholder", typeof(RectTransform)).AddComponent<Text>();
        // Selecting the field hides its placeholder; selecting another object then sends the field
        // OnDeselect, which brings the placeholder back.
        field.Select();
        Assert.False(field.placeholder.enabled);
        new GameObject("Other", typeof(RectTransform)).AddComponent<Button>().Select();
        Assert.True(field.placeholder.enabled);
    }
}
