// Helpers for building scene objects the way a Unity scene file holds them: objects, components,
// serialized fields set by name, blank placeholder art, and fresh children for unset references.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class SceneKit
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // A new object; a UI object (with a RectTransform) when it is made under one, or when ui is set.
    public static GameObject Obj(string name, Component parent = null, bool ui = false)
    {
        ui |= parent != null && parent.transform is RectTransform;
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, bool ui = false) => Obj(name, parent.transform, ui);

    public static bool IsUI(Type t) => typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t)
        || typeof(CanvasGroup).IsAssignableFrom(t) || typeof(ScrollRect).IsAssignableFrom(t);

    // Components that scripts find (GetComponent) on the object of a component, and so need beside it.
    static readonly Dictionary<Type, Type[]> Needs = new Dictionary<Type, Type[]>
    {
        [typeof(RubyItem)] = new[] { typeof(Animator) },
        [typeof(WheelTrail)] = new[] { typeof(TrailRenderer) },
        [typeof(SoundObject)] = new[] { typeof(AudioSource) },
        [typeof(PerfectText)] = new[] { typeof(Text) },
        [typeof(PerfectLightHandler)] = new[] { typeof(Image) },
        [typeof(SpeedParticle)] = new[] { typeof(ParticleSystem) },
        [typeof(DailyRewardButton)] = new[] { typeof(Animator) },
        [typeof(MarketCarItem)] = new[] { typeof(Button) }, // MarketHandler selects it
        [typeof(EndRaceScript)] = new[] { typeof(CanvasGroup) },
        [typeof(GarnoNo.CustomConsentDialog.CustomConsentDialogPageHandler)] = new[] { typeof(CanvasGroup) },
    };

    // Adds what the component needs beside it, then fills its unset references.
    public static T Prepare<T>(T c, int depth = 0) where T : Component
    {
        var go = c.gameObject;
        foreach (var kv in Needs)
            if (kv.Key.IsInstanceOfType(c)) foreach (var t in kv.Value) if (go.GetComponent(t) == null) Prepare(go.AddComponent(t), depth);
        if (c is Selectable s && s.targetGraphic == null) s.targetGraphic = go.GetComponent<Graphic>() ?? go.AddComponent<Image>();
        Fill(c, go, depth);
        return c;
    }

    // Sets fields by name: Set(obj, "name", value, "name2", value2, ...).
    public static T Set<T>(T target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            string name = (string)pairs[i];
            FieldInfo f = null;
            for (var t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f == null) throw new MissingMemberException(target.GetType().Name, name);
            f.SetValue(target, pairs[i + 1]);
        }
        return target;
    }

    // A blank asset (sprite, clip, mixer group, material, font) as placeholder art.
    public static T Blank<T>(string name) where T : Object => (T)Blank(typeof(T), name);

    static Object Blank(Type type, string name)
    {
        var a = (Object)Activator.CreateInstance(type, true);
        a.name = name;
        return a;
    }

    public static T Asset<T>() where T : ScriptableObject => (T)Fill(ScriptableObject.CreateInstance<T>(), null, 0);

    // Fills the object's unset serialized fields (public or [SerializeField], not hidden): a fresh
    // child for a component or GameObject, blank art, empty lists and strings, new plain data.
    static object Fill(object o, GameObject owner, int depth)
    {
        for (var t = o.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsDefined(typeof(HideInInspector))
                    || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(o) != null) continue;
                var v = Fresh(f.FieldType, owner, f.Name, depth);
                if (v != null) f.SetValue(o, v);
            }
        return o;
    }

    static object Fresh(Type type, GameObject owner, string name, int depth)
    {
        if (type == typeof(string)) return "";
        if (owner != null && type == typeof(GameObject)) return Obj(name, owner);
        if (owner != null && typeof(Component).IsAssignableFrom(type))
        {
            if (type.IsAbstract || depth > 4 || typeof(GarnoNo.Popup.PopupBase).IsAssignableFrom(type) || type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy) != null) return null;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Obj(name, owner, type == typeof(RectTransform)).transform;
            return Prepare(Obj(name, owner, IsUI(type)).AddComponent(type), depth + 1);
        }
        if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(UnityEngine.Audio.AudioMixerGroup)
            || type == typeof(TMPro.TMP_FontAsset)) return Blank(type, name);
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
            && type.GetConstructor(Type.EmptyTypes) != null) return Fill(Activator.CreateInstance(type), owner, depth);
        return null;
    }
}
