// Plain stand-in for part of the Unity engine: Object.Instantiate, which clones a GameObject tree and
// copies the fields that Unity serialises, pointing references inside the tree at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly unity = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The original is a GameObject or one of its components (the game instantiates nothing else). The clone
        // keeps the original's world position and rotation and has no parent.
        internal static Object Instantiate(Object original)
        {
            // Any other Object, such as a ScriptableObject or a Material, fails this cast with
            // InvalidCastException in this stub. Unity's Instantiate also copies objects that are
            // not part of a GameObject.
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var go = CloneTree(srcGo, map);
            go.name = srcGo.name + "(Clone)";
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c && !(c is Transform) || kv.Key is RectTransform) CopyFields(kv.Key, kv.Value, map, 0);

            var src = srcGo.transform; var t = go.transform;
            t.position = src.position; t.rotation = src.rotation;
            if (go.activeInHierarchy) Engine.ActivateTree(go);
            return original is GameObject ? go : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.m_Active = src.m_Active;
            go.layer = src.layer; go.tag = src.tag; go.hideFlags = src.hideFlags;
            map[src] = go; map[src.transform] = go.transform;
            var t = go.transform; var st = src.transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            foreach (var c in src.components)
            {
                if (c is Transform || !c.alive) continue;
                var n = (Component)New(c.GetType());
                Engine.AttachRaw(go, n);
                map[c] = n;
            }
            foreach (var ch in st.m_Children)
            {
                if (!ch.alive) continue;
                var cg = CloneTree(ch.gameObject, map);
                cg.transform.m_Parent = t; t.m_Children.Add(cg.transform);
            }
            return go;
        }

        static object New(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Unity's own types keep all their state; script fields follow Unity's serialisation rules.
                    if (f.DeclaringType.Assembly == unity || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
                        list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return Element(t);
        }
        static bool Element(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            if (t.Assembly == unity) return true;
            if (t.Assembly == typeof(object).Assembly) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, Value(f.GetValue(src), map, depth));
        }

        static object Value(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i), map, depth), i);
                    return na;
            }
            var t = v.GetType();
            if (t.IsValueType || t.Assembly == typeof(object).Assembly && !(v is IList)) return v;
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in l) nl.Add(Value(e, map, depth));
                return nl;
            }
            if (depth > 10) return null; // Unity's serialisation depth limit
            var copy = New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
