// The host's command runner: starts the game scene and plays the player's commands as frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class GameHost
{
    public const float FrameTime = 1f / 60f;
    static string pendingLink;

    // Uses the PlayerPrefs file at prefsPath (none: in memory), registers the scene builder and loads the scene.
    public static void Start(string prefsPath)
    {
        if (prefsPath != null) PlayerPrefs.Load(prefsPath);
        SceneManager.RegisterBuilder("GameScene", GameScene.Build);
        SceneManager.LoadScene("GameScene");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step(FrameTime);
    }

    // Runs one command line; returns false for an unknown or malformed command.
    public static bool Run(string line)
    {
        var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return true;
        switch (a[0])
        {
            case "wait" when a.Length == 2:
                Frames((int)Math.Round(float.Parse(a[1], CultureInfo.InvariantCulture) / FrameTime));
                return true;
            case "hold":
            case "release":
                Input.SetMouseButton(0, a[0] == "hold");
                Frames(1);
                return true;
            case "key" when a.Length == 2:
                Input.PressKey(Enum.Parse<KeyCode>(a[1], true));
                Frames(1);
                return true;
            case "link" when a.Length == 2:
                pendingLink = a[1];
                return true;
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
        int dot = a[1].LastIndexOf('.');
        string typeName = a[1].Substring(0, Math.Max(dot, 0)), methodName = a[1].Substring(dot + 1);
        int n = 1;
        string value = null;
        for (int i = 2; i < a.Length; i++)
        {
            if (i == 2 && int.TryParse(a[i], out int k)) n = k;
            else value = a[i];
        }
        Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
        if (type == null) { Console.WriteLine("no type " + typeName); return; }
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == methodName && (value == null || m.GetParameters().Length > 0))
            .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
        if (method == null) { Console.WriteLine("no method " + a[1]); return; }
        object target = null;
        if (!method.IsStatic)
        {
            var found = (Object[])typeof(Object).GetMethods()
                .First(m => m.Name == "FindObjectsOfType" && m.IsGenericMethod && m.GetParameters().Length == 0)
                .MakeGenericMethod(type).Invoke(null, null);
            if (found.Length < n) { Console.WriteLine($"no active {typeName} #{n}"); return; }
            target = found[n - 1];
        }
        var args = method.GetParameters().Select((p, i) =>
            i == 0 && value != null ? Convert(value, p.ParameterType)
            : p.HasDefaultValue ? p.DefaultValue
            : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
        TMP_TextUtilities.PointerLink = pendingLink;
        try { method.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        finally { TMP_TextUtilities.PointerLink = pendingLink = null; }
    }

    static object Convert(string value, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, value, true);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    // One line: time, score, best, gems, the game flags that are set, the open popups.
    public static string Status()
    {
        var gm = Object.FindObjectOfType<GameManager>();
        var data = CarUserDataManager.Instance;
        string flags = gm == null ? "no game" : string.Join(",", new[] {
            gm.IsStarted ? "started" : null, gm.IsFinished ? "finished" : null, gm.IsGameOver ? "over" : null,
            gm.IsContinueUsed ? "continued" : null, Time.timeScale != 1 ? "timeScale=" + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture) : null }
            .Where(f => f != null));
        string popups = string.Join(",", Object.FindObjectsOfType<PopupBase>().Select(p => p.GetType().Name));
        return string.Format(CultureInfo.InvariantCulture, "[t={0:0.00}] score {1} best {2} gems {3} flags [{4}] popups [{5}]",
            Time.time, gm == null ? 0 : gm.Score, data == null ? 0 : data.HighScore, data == null ? 0 : data.Currency, flags, popups);
    }
}
