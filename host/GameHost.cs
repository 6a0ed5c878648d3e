// The host's command runner: starts the game scene and plays the player's commands as frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class GameHost
{
    /// <summary>
    /// One frame lasts a sixtieth of a second, and each frame the host plays steps the engine by
    /// this much, so "wait 0.5" plays 30 frames.
    /// </summary>
    const float FrameTime = 1f / 60f;
    /// <summary>
    /// Holds the link id from a "link" command. It reaches TMP_TextUtilities.PointerLink only
    /// during the next tap and is cleared right after, so it never carries over to a later tap.
    /// </summary>
    static string pendingLink;

    // Uses the PlayerPrefs file at prefsPath (none: in memory), registers the scene builder and loads the scene.
    public static void Start(string prefsPath)
    {
        if (prefsPath != null) PlayerPrefs.Load(prefsPath);
        SceneManager.RegisterBuilder("GameScene", GameScene.Build);
        SceneManager.LoadScene("GameScene");
    }

    /// <summary>
    /// Steps the engine loop once per frame. A count of zero or less steps nothing.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step(FrameTime);
    }

    // Runs one command line; returns false for an unknown or malformed command.
    public static bool Run(string line)
    {
        // Runs of spaces between words leave no empty arguments, because empty pieces are dropped.
        var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "wait" when a.Length == 2:
                // Seconds become a whole number of frames by rounding: 0.1 gives 6 frames, and
                // 0.01 gives 0.6, which rounds to 1. The invariant culture makes "0.5" parse the
                // same in every locale.
                Frames((int)Math.Round(float.Parse(a[1], CultureInfo.InvariantCulture) / FrameTime));
                return true;
            case "hold":
            case "release":
                // Mouse button 0 stays down from "hold" until "release". One frame is then played
                // so the engine sees the change.
                Input.SetMouseButton(0, a[0] == "hold");
                Frames(1);
                return true;
            case "key" when a.Length == 2:
                // Key names are matched to KeyCode members ignoring case, so "space" and "Space"
                // name the same key.
                Input.PressKey(Enum.Parse<KeyCode>(a[1], true));
                Frames(1);
                return true;
            case "link" when a.Length == 2:
                // Only stores the link for the next tap and plays no frame.
                pendingLink = a[1];
                return true;
            // A command with the wrong number of words matches no case and falls through to the
            // unknown-command report below.
            case "tap" when a.Length >= 2:
                Tap(a);
                Frames(1);
                return true;
        }
        Console.WriteLine("unknown command: " + line);
        return false;
    }

    // tap Type.Method [N] [VALUE]: calls the public method on the N-th active object of that type.
    static void Tap(string[] a)
    {
        // With no dot, the type name is empty and the method name is the whole word, so the type
        // lookup below reports "no type".
        int dot = a[1].LastIndexOf('.');
        string typeName = a[1].Substring(0, Math.Max(dot, 0)), methodName = a[1].Substring(dot + 1);
        int n = 1;
        string value = null;
        for (int i = 2; i < a.Length; i++)
        {
            // Only the third word can be the index, and only if it parses as an integer; every
            // other word becomes the value, and the last one wins. "tap Shop.Buy 7" taps the
            // seventh object, while "tap Shop.Buy 1 7" passes "7" to the first.
            if (i == 2 && int.TryParse(a[i], out int k)) n = k;
            else value = a[i];
        }
        // Looks in the assembly that holds GameManager and takes the first type whose short name
        // matches, whatever its namespace.
        Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        if (type == null) { Console.WriteLine("no type " + typeName); return; }
        // When a value is given, only overloads that take parameters qualify. Ordering by
        // parameter count picks the overload with the fewest, so without a value a parameterless
        // overload wins.
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == methodName && (value == null || m.GetParameters().Length > 0))
            .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
        if (method == null) { Console.WriteLine("no method " + a[1]); return; }
        // N counts from 1 over the active objects this search returns.
        var found = Object.FindObjectsOfType(type);
        if (found.Length < n) { Console.WriteLine($"no active {typeName} #{n}"); return; }
        // A parameter left null gets its type's default value.
        var args = method.GetParameters().Select((p, i) =>
            i == 0 && value != null ? Convert.ChangeType(value, p.ParameterType, CultureInfo.InvariantCulture)
            : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
        // The pending link is visible to the tapped method while it runs. The finally block clears
        // both copies whether the call returns or throws.
        TMP_TextUtilities.PointerLink = pendingLink;
        // An exception from the tapped method is unwrapped and logged, so the command loop keeps
        // going.
        try { method.Invoke(found[n - 1], args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        finally { TMP_TextUtilities.PointerLink = pendingLink = null; }
    }

    // One line: time, score, best, gems, the game flags that are set, the open popups.
    public static string Status()
    {
        var gm = GameManager.Instance;
        var data = CarUserDataManager.Instance;
        // Each unset flag is null and is dropped by the Where, so a fresh game prints empty
        // brackets. The time scale is listed only when it differs from 1; for example 0.5 prints
        // "timeScale=0.5".
        string flags = string.Join(",", new[] {
            gm.IsStarted ? "started" : null, gm.IsFinished ? "finished" : null, gm.IsGameOver ? "over" : null,
            gm.IsContinueUsed ? "continued" : null, Time.timeScale != 1 ? "timeScale=" + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture) : null }
            .Where(f => f != null));
        string popups = string.Join(",", Object.FindObjectsOfType<PopupBase>().Select(p => p.GetType().Name));
        var cars = CarFactory.Instance.Cars;
        // The place appears only once a multiplayer race has started. CurrentRank counts from
        // zero, so rank 0 among 4 cars prints " place 1/4".
        string place = RacingManager.Instance.IsMultiplayer && gm.IsStarted
            ? " place " + (CarFactory.Instance.PlayerCar.CurrentRank + 1) + "/" + cars.Count : "";
        return string.Format(CultureInfo.InvariantCulture, "[t={0:0.00}] score {1} best {2} gems {3} flags [{4}] popups [{5}]{6}",
            Time.time, gm.Score, data.HighScore, data.Currency, flags, popups, place);
    }
}
