// Stands in for the iTween tweening plug-in. Written from the game's calls in src/ (ValueTo, ScaleTo, MoveTo,
// RotateTo, ShakeRotation, Stop, StopByName, Hash and the keys, ease and loop types they pass), not from the plug-in.
// Each tween is one iTween component on the target GameObject, run by the engine's Update; callbacks go by name
// through SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // The ease types the game uses; easeInQuad first, as in iTween, for the Inspector fields left at their default.
    public enum EaseType
    {
        easeInQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeOutExpo,
        /// <summary>
        /// Only twelve of iTween's ease types are kept, so after easeInQuad the numbers differ from
        /// iTween's, where easeOutQuad comes second: a value stored as a number against iTween's
        /// enum names another curve here.
        /// </summary>
        easeInCirc, easeOutCirc, linear, easeInBack, easeOutBack, easeOutElastic
    }

    /// <summary>
    /// iTween also has loop between none and pingPong, so pingPong is 1 here but 2 in iTween, and a
    /// plain restarting loop cannot be asked for.
    /// </summary>
    public enum LoopType { none, pingPong }

    private enum Kind { Value, Scale, Move, Rotate, Shake }

    private Kind kind;
    private Hashtable args;          // the caller's keys in lower case
    private string tweenName;
    private float duration, delay, elapsed;
    private EaseType ease;
    private LoopType loop;
    private bool unscaled, local, started, stopped, backwards;
    private object proto;            // the boxed "from" value, gives the type handed to onupdate
    private float[] from, to;

    public static Hashtable Hash(params object[] pairs)
    {
        var hash = new Hashtable(pairs.Length / 2);
        for (int i = 0; i + 1 < pairs.Length; i += 2) hash[pairs[i]] = pairs[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Value);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale);
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Rotate);
    public static void ShakeRotation(GameObject target, Hashtable args) => Launch(target, args, Kind.Shake);

    public static void Stop(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>()) tween.Kill();
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (var tween in target.GetComponents<iTween>())
            if (tween.tweenName == name) tween.Kill();
    }

    private static void Launch(GameObject target, Hashtable hash, Kind kind)
    {
        var a = new Hashtable();
        foreach (DictionaryEntry e in hash) a[e.Key.ToString().ToLowerInvariant()] = e.Value;

        // A new move, scale or rotation replaces the one already running on the object.
        if (kind == Kind.Scale || kind == Kind.Move || kind == Kind.Rotate)
            foreach (var old in target.GetComponents<iTween>())
                if (old.kind == kind) old.Kill();

        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = a;
        tween.tweenName = a["name"] as string;
        tween.duration = Num(a["time"], 1f);
        tween.delay = Num(a["delay"], 0f);
        tween.ease = ParseEnum(a["easetype"], EaseType.easeOutExpo);
        tween.loop = ParseEnum(a["looptype"], LoopType.none);
        tween.unscaled = a["ignoretimescale"] is bool u && u;
        tween.local = a["islocal"] is bool l && l;
    }

    private static T ParseEnum<T>(object value, T fallback) where T : struct
    {
        if (value is T t) return t;
        if (value is string s) return Enum.Parse<T>(s, true);
        return fallback;
    }

    private static float Num(object value, float fallback) => value == null ? fallback : Convert.ToSingle(value);

    private void Kill()
    {
        if (stopped) return;
        stopped = true;
        Destroy(this);
    }

    private void Update()
    {
        if (stopped) return;
        float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
            delay = 0;
        }
        if (!started) Begin();

        elapsed += dt;
        float t = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
        object value = Apply(backwards ? 1 - t : t);
        Send("onupdate", value);
        if (stopped || t < 1) return;

        if (loop == LoopType.none)
        {
            Kill();
            // oncompleteparams is never read, so the completion method is always called with no
            // value, whereas iTween hands it that parameter.
            Send("oncomplete", null);
            return;
        }
        elapsed = 0;
        backwards = !backwards;
    }

    private void Begin()
    {
        started = true;
        if (kind == Kind.Value)
        {
            proto = args["from"];
            from = Parts(proto);
            to = Parts(args["to"]);
            return;
        }

        Vector3 cur = kind == Kind.Scale ? transform.localScale
            : kind == Kind.Move ? (local ? transform.localPosition : transform.position)
            : (local ? transform.localEulerAngles : transform.eulerAngles);
        from = new[] { cur.x, cur.y, cur.z };
        Vector3 end = kind == Kind.Shake ? Vector3.zero : kind == Kind.Scale && args["scale"] is Vector3 s ? s : cur;
        // Only the x, y and z keys (and scale for ScaleTo) set the target; the position, rotation
        // and amount keys that iTween also takes for MoveTo, RotateTo and ShakeRotation are
        // ignored here, leaving those axes where they stand.
        to = new[] { Num(args["x"], end.x), Num(args["y"], end.y), Num(args["z"], end.z) };
        if (kind == Kind.Rotate)   // turn the short way round
            for (int i = 0; i < 3; i++) to[i] = from[i] + ((to[i] - from[i]) % 360 + 540) % 360 - 180;
    }

    private object Apply(float p)
    {
        var v = new float[from.Length];
        float e = Ease(ease, p);
        for (int i = 0; i < v.Length; i++)
            v[i] = kind == Kind.Shake
                ? from[i] + to[i] * (1 - p) * UnityEngine.Random.Range(-1f, 1f)
                : from[i] + (to[i] - from[i]) * e;

        if (kind == Kind.Value) return Box(v);
        var vec = new Vector3(v[0], v[1], v[2]);
        if (kind == Kind.Scale) transform.localScale = vec;
        else if (kind == Kind.Move) { if (local) transform.localPosition = vec; else transform.position = vec; }
        else if (local) transform.localEulerAngles = vec;
        else transform.eulerAngles = vec;
        return vec;
    }

    private void Send(string key, object value)
    {
        if (!(args[key] is string method)) return;
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        if (target == null) return;
        target.SendMessage(method, value);
    }

    private static float[] Parts(object o)
    {
        switch (o)
        {
            case Vector2 v: return new[] { v.x, v.y };
            case Color c: return new[] { c.r, c.g, c.b, c.a };
            default: return new[] { Convert.ToSingle(o) };
        }
    }

    private object Box(float[] v)
    {
        switch (proto)
        {
            case Vector2 _: return new Vector2(v[0], v[1]);
            case Color _: return new Color(v[0], v[1], v[2], v[3]);
            default: return v[0];
        }
    }

    // Easing curves on progress p in [0, 1]: 0 at the start, 1 at the end (back and elastic overshoot).
    private static float Ease(EaseType type, float p)
    {
        const float pi = MathF.PI, c1 = 1.70158f, c3 = c1 + 1;
        switch (type)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeInOutQuad: return p < .5f ? 2 * p * p : 1 - (2 - 2 * p) * (2 - 2 * p) / 2;
            case EaseType.easeInSine: return 1 - MathF.Cos(p * pi / 2);
            case EaseType.easeOutSine: return MathF.Sin(p * pi / 2);
            case EaseType.easeInOutSine: return (1 - MathF.Cos(p * pi)) / 2;
            case EaseType.easeOutExpo: return p >= 1 ? 1 : 1 - MathF.Pow(2, -10 * p);
            case EaseType.easeInCirc: return 1 - MathF.Sqrt(1 - p * p);
            case EaseType.easeOutCirc: return MathF.Sqrt(1 - (p - 1) * (p - 1));
            case EaseType.easeInBack: return c3 * p * p * p - c1 * p * p;
            case EaseType.easeOutBack: return 1 + c3 * MathF.Pow(p - 1, 3) + c1 * (p - 1) * (p - 1);
            case EaseType.easeOutElastic:
                return p <= 0 ? 0 : p >= 1 ? 1 : MathF.Pow(2, -10 * p) * MathF.Sin((10 * p - .75f) * 2 * pi / 3) + 1;
            default: return p; // linear
        }
    }
}
