// Plain stand-in for part of the Unity engine: the player loop (EngineLoop, the host's entry point),
// MonoBehaviour messages, coroutines and invokes, Time, Input, PlayerPrefs, Application, Screen and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Time.timeAsDouble + time });

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class WaitForSeconds { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame { }
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal double until;
        internal int frame;
        internal enum Wait { Frame, Seconds, EndOfFrame }
    }

    // Unity messages by name, found by reflection (private and inherited ones too) and cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The nearest declaration of that name with at most one parameter, the asked-for count first.
        static MethodInfo Get(Type type, string name, bool withArg)
        {
            if (cache.TryGetValue((type, name, withArg), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var ms = t.GetMethods(Flags).Where(x => x.Name == name && x.GetParameters().Length <= 1).ToList();
                if (ms.Count > 0) m = ms.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? ms[0];
            }
            return cache[(type, name, withArg)] = m;
        }

        // Calls the message (a value-type parameter gets its default for a null arg); returns whether the
        // target has it. Exceptions are logged, as Unity does.
        internal static bool Call(object target, string name, bool withArg, object arg)
        {
            var m = Get(target.GetType(), name, withArg);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
        internal static void Send(MonoBehaviour mb, string name) => Call(mb, name, false, null);
    }

    // The engine's bookkeeping: objects, lifecycle messages, coroutines, invokes and destruction.
    internal static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static bool loading;
        internal class Invocation { public MonoBehaviour owner; public string name; public double due; }

        internal static void AttachRaw(GameObject go, Component c)
        {
            c.m_GameObject = go;
            c.alive = true;
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform)) return go.transform as RectTransform ?? ReplaceTransform(go);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            AttachRaw(go, c);
            if (go.activeInHierarchy) ActivateComponent(c);
            return c;
        }

        static RectTransform ReplaceTransform(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children = old.m_Children;
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            rt.m_GameObject = go; rt.alive = true;
            go.components[go.components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.alive = false;
            return rt;
        }

        internal static void ActivateComponent(Component c)
        {
            if (!(c is MonoBehaviour mb)) { c.OnEngineEnable(); return; }
            if (loading) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.alive && mb.m_Enabled && !mb.enabledCalled && mb.m_GameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.alive || !go.activeInHierarchy) return;
                if (c.alive) ActivateComponent(c);
            }
            foreach (var ch in go.transform.m_Children.ToArray())
                if (go.activeInHierarchy && ch.alive && ch.m_GameObject.m_Active) ActivateTree(ch.m_GameObject);
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) { Disable(mb); StopCoroutines(mb); }
            foreach (var ch in go.transform.m_Children.ToArray())
                if (ch.m_GameObject.m_Active) DeactivateTree(ch.m_GameObject);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Messages.Send(mb, "OnDisable");
        }

        // Runs the pending Awake/OnEnable of everything active, in creation order (after a scene builder).
        internal static void AwakeAll()
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.alive && !mb.awoken && mb.m_GameObject.activeInHierarchy) ActivateComponent(mb);
        }

        internal static void SetKept(Transform t, bool kept)
        {
            t.m_GameObject.kept = kept;
            foreach (var ch in t.m_Children) SetKept(ch, kept);
        }

        internal static IEnumerable<T> FindObjects<T>() =>
            gameObjects.ToArray().Where(go => go.alive && go.activeInHierarchy).SelectMany(go => go.GetComponents<T>());

        // ---- destruction ----
        internal static void ProcessDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                var list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || !obj.alive) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) DeactivateTree(go);
                    SendDestroy(go);
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    go.transform.m_Parent = null;
                    Kill(go);
                    break;
                // A Transform also reaches this branch and is removed from its GameObject. Unity
                // refuses to destroy a Transform and logs an error instead.
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        StopCoroutines(mb);
                        if (mb.awoken) Messages.Send(mb, "OnDestroy");
                    }
                    c.alive = false;
                    c.m_GameObject.components.Remove(c);
                    break;
                default:
                    obj.alive = false;
                    break;
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.alive && mb.awoken) Messages.Send(mb, "OnDestroy");
            foreach (var ch in go.transform.m_Children.ToArray()) SendDestroy(ch.m_GameObject);
        }

        static void Kill(GameObject go)
        {
            go.alive = false;
            foreach (var c in go.components)
            {
                c.alive = false;
                if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(i => i.owner == mb); }
            }
            foreach (var ch in go.transform.m_Children) Kill(ch.m_GameObject);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            // If the owner's GameObject is inactive, Advance marks the coroutine done with no
            // message, and the Coroutine is still returned. Unity logs an error and does not start
            // the coroutine.
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (!c.owner.alive || !c.owner.m_GameObject.activeInHierarchy) { c.done = true; return; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var yielded = top.Current;
                c.frame = Time.frameCount;
                switch (yielded)
                {
                    case WaitForSeconds w: c.wait = Coroutine.Wait.Seconds; c.until = Time.timeAsDouble + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    // Any other yielded value, including a Coroutine, waits one frame here. In
                    // Unity, yielding a Coroutine waits until that coroutine finishes, and yields
                    // such as WaitForFixedUpdate wait for their own phase.
                    default: c.wait = Coroutine.Wait.Frame; return;
                }
            }
        }

        internal static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready;
                switch (c.wait)
                {
                    case Coroutine.Wait.Frame: ready = phase == Coroutine.Wait.Frame && Time.frameCount > c.frame; break;
                    case Coroutine.Wait.Seconds: ready = phase == Coroutine.Wait.Frame && Time.frameCount > c.frame && Time.timeAsDouble >= c.until - 1e-9; break;
                    default: ready = c.wait == phase; break;
                }
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.timeAsDouble < i.due - 1e-9) continue;
                invokes.Remove(i);
                // A name that matches no method is skipped silently in this stub. Unity logs that
                // the method couldn't be called.
                if (i.owner.alive) Messages.Call(i.owner, i.name, false, null);
            }
            invokes.RemoveAll(i => !i.owner.alive);
        }

        // ---- the per-frame messages ----
        internal static void StartPending()
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.alive && !mb.started && mb.enabledCalled)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
        }

        internal static void Broadcast(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.alive && mb.started && mb.enabledCalled) Messages.Send(mb, message);
        }

        internal static void Purge()
        {
            gameObjects.RemoveAll(g => !g.alive);
            behaviours.RemoveAll(b => !b.alive);
        }

        internal static void Clear()
        {
            foreach (var go in gameObjects) { go.alive = false; foreach (var c in go.components) c.alive = false; }
            gameObjects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            pendingDestroys.Clear();
            loading = false;
        }
    }

    /// <summary>The host's entry point: it drives the frames.</summary>
    public static class EngineLoop
    {
        internal static bool inFrame;
        static double fixedAccumulator;

        public static void Step(float deltaTime)
        {
            inFrame = true;
            try
            {
                Engine.ProcessDestroys();
                Engine.Purge();
                Input.BeginFrame();
                Time.frameCount++;
                Time.unscaledDelta = deltaTime;
                Time.unscaled += deltaTime;
                Time.frameDelta = deltaTime * Time.timeScale;

                fixedAccumulator += Time.frameDelta;
                // This stub sets no limit on fixed steps per frame. A deltaTime of 1 s with
                // fixedDeltaTime 0.02 runs 50 steps here, while Unity limits the catch-up in one
                // frame by Time.maximumDeltaTime.
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.fixedTimeD += Time.fixedDeltaTime;
                    Time.inFixed = true;
                    try
                    {
                        Engine.StartPending();
                        // This stub simulates physics before FixedUpdate. Unity calls FixedUpdate
                        // first and steps its physics after it.
                        Physics2D.Simulate(Time.fixedDeltaTime);
                        Engine.Broadcast("FixedUpdate");
                        Engine.ProcessDestroys();
                    }
                    finally { Time.inFixed = false; }
                }

                Time.gameTime += Time.frameDelta;
                Engine.StartPending();
                Engine.Broadcast("Update");
                Engine.ResumeCoroutines(Coroutine.Wait.Frame);
                Engine.RunInvokes();
                Engine.ProcessDestroys();
                Engine.Broadcast("LateUpdate");
                Engine.ProcessDestroys();
                Engine.ResumeCoroutines(Coroutine.Wait.EndOfFrame);
                Engine.ProcessDestroys();
            }
            finally { inFrame = false; }
            UnityEngine.SceneManagement.SceneManager.RunPending();
        }

        public static void Reset()
        {
            Engine.Clear();
            Physics2D.Clear();
            Camera.all.Clear();
            UnityEngine.SceneManagement.SceneManager.Clear();
            fixedAccumulator = 0;
            inFrame = false;
            Time.Clear();
            Input.Clear();
            PlayerPrefs.Clear();
            AudioListener.volume = 1f;
            AndroidJavaObject.Clear();
            TMPro.TMP_TextUtilities.PointerLink = null;
            UnityEngine.UI.Selectable.selected = null;
        }
    }

    public static class Time
    {
        internal static double gameTime, unscaled, fixedTimeD;
        internal static float frameDelta, unscaledDelta;
        internal static bool inFixed;
        internal static double timeAsDouble => inFixed ? fixedTimeD : gameTime;
        public static float time => (float)timeAsDouble;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        internal static void Clear()
        {
            gameTime = unscaled = fixedTimeD = 0; frameDelta = unscaledDelta = 0; inFixed = false;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>Input as the host sets it (SetMouseButton, SetMousePosition, PressKey).</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], last = new bool[3], down = new bool[3];
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        public static void SetMouseButton(int button, bool isHeld) => held[button] = isHeld;
        public static void SetMousePosition(Vector3 pos) => mousePosition = pos;
        public static void PressKey(KeyCode key) => pending.Add(key);

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { down[i] = held[i] && !last[i]; last[i] = held[i]; }
            keysDown.Clear(); keysDown.UnionWith(pending); pending.Clear();
        }
        internal static void Clear()
        {
            for (int i = 0; i < 3; i++) held[i] = last[i] = down[i] = false;
            pending.Clear(); keysDown.Clear(); mousePosition = Vector3.zero;
        }
    }

    /// <summary>PlayerPrefs kept in memory and in the file named by Load (one key a line: key, type, value).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, (char type, string value)> prefs = new Dictionary<string, (char, string)>();
        static string path;

        public static void Load(string file)
        {
            path = file;
            prefs.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var p = line.Split('\t');
                if (p.Length == 3 && p[1].Length == 1) prefs[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
            }
        }
        public static void Save()
        {
            if (path == null) return;
            var sb = new StringBuilder();
            foreach (var kv in prefs) sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.type).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
            File.WriteAllText(path, sb.ToString());
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
        internal static void Clear() { prefs.Clear(); path = null; }

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
        public static void SetInt(string key, int value) => prefs[key] = ('i', value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => prefs[key] = ('s', value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) && v.type == 'i' ? int.Parse(v.value, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out var v) && v.type == 'f' ? float.Parse(v.value, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) && v.type == 's' ? v.value : defaultValue;
    }

    public static class Application
    {
        /// <summary>
        /// This only logs the URL. Unity opens it in the browser or in the app that handles it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static event Action quitting;
        /// <summary>
        /// This logs, saves PlayerPrefs and raises quitting, but frames keep running for as long as
        /// the host calls Step. Unity ends the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); PlayerPrefs.Save(); quitting?.Invoke(); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed in this stub. Unity reports the size of the real screen or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are built by builders the host registers; LoadScene runs one after clearing the scene.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        public static void RegisterBuilder(string sceneName, Action build) => builders[sceneName] = build;

        public static void LoadScene(string sceneName)
        {
            // Outside a frame, the scene is built at once, before this method returns. Unity
            // always finishes LoadScene in the next frame.
            if (EngineLoop.inFrame) pending = sceneName;
            else Load(sceneName);
        }

        internal static void RunPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            Load(name);
        }

        static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out var build)) { Debug.LogError($"Scene '{sceneName}' couldn't be loaded: no builder registered."); return; }
            Engine.ProcessDestroys();
            foreach (var go in Engine.gameObjects.ToArray())
                if (go.alive && go.transform.parent == null && !go.kept) Engine.DestroyNow(go);
            Engine.Purge();
            Engine.loading = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.loading = false; }
            Engine.AwakeAll();
        }

        internal static void Clear() => pending = null;
    }
}
