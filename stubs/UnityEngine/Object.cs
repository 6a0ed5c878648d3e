// Plain stand-in for part of the Unity engine: the object model (Object, GameObject, Component,
// Transform, RectTransform, Behaviour, ScriptableObject), attributes and Debug.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public class Object
    {
        // True while the engine side of the object exists (Unity's "native object alive").
        [NonSerialized] internal bool alive;
        [NonSerialized] string m_Name = "";
        public HideFlags hideFlags;

        public Object() { alive = !(this is Component); }

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string v) { m_Name = v ?? ""; }
        public override int GetHashCode() => base.GetHashCode();
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !alive;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static bool operator ==(Object x, Object y)
        {
            bool xn = x is null, yn = y is null;
            if (xn && yn) return true;
            if (yn) return !x.alive;
            if (xn) return !y.alive;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !(o is null) && o.alive;

        // At the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            // A Transform is silently ignored here, whereas Unity logs an error, since a Transform
            // can't be destroyed apart from its GameObject.
            if (obj is null || !obj.alive || obj is Transform) return;
            if (!Engine.pendingDestroys.Contains(obj)) Engine.pendingDestroys.Add(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // The whole hierarchy is kept from its root even when target sits on a child, whereas
            // Unity only warns for an object that is not a root and keeps nothing.
            if (go != null) Engine.SetKept(go.transform.root, true);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original);

        // Active objects only, as in Unity.
        public static T FindObjectOfType<T>() where T : Object => Engine.FindObjects<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindObjects<Object>().Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal bool kept; // in the DontDestroyOnLoad scene
        [NonSerialized] internal Transform m_Transform;

        public GameObject(string name) : this(name, false) { }
        // Callers pass only typeof(RectTransform): a UI object.
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform))) { }
        internal GameObject(string name, bool rect)
        {
            SetName(name);
            m_Transform = rect ? new RectTransform() : new Transform();
            Engine.AttachRaw(this, m_Transform);
            Engine.gameObjects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag just compares strings; Unity throws
        /// when a tag that isn't defined in the project is set or compared.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (!alive || m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (was != now) { if (now) Engine.ActivateTree(this); else Engine.DeactivateTree(this); }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (c.alive && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => c.alive).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); CollectInChildren(l, includeInactive); return l.ToArray(); }
        void CollectInChildren<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            l.AddRange(GetComponents<T>());
            foreach (var ch in m_Transform.m_Children.ToArray()) ch.gameObject.CollectInChildren(l, includeInactive);
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!alive || !activeInHierarchy) return;
            bool any = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                if (mb.alive && Messages.Call(mb, methodName, true, value)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        /// <summary>
        /// Only an exact name match counts here, and the first live, active object wins; Unity's
        /// Find also accepts a path with '/' separators that walks down a hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.gameObjects.FirstOrDefault(g => g.alive && g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        internal override string GetName() => m_GameObject != null ? m_GameObject.name : "";
        internal override void SetName(string v) { if (m_GameObject != null) m_GameObject.name = v; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);

        // Engine-side reaction of built-in components when they become active (e.g. playOnAwake).
        internal virtual void OnEngineEnable() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (alive && this is MonoBehaviour mb && m_GameObject.activeInHierarchy)
                {
                    if (value) Engine.ActivateComponent(mb); else Engine.Disable(mb);
                }
            }
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.normalized; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = (m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var l = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? l : m_Parent.TransformPoint(l);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var l = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            var d = Quaternion.Inverse(m_LocalRotation) * (l - m_LocalPosition);
            return new Vector3(Div(d.x, m_LocalScale.x), Div(d.y, m_LocalScale.y), Div(d.z, m_LocalScale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is null || !p.alive) p = null;
            if (p == m_Parent) return;
            var go = m_GameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (p != null) Engine.SetKept(this, p.m_GameObject.kept);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (was != now) { if (now) Engine.ActivateTree(go); else Engine.DeactivateTree(go); }
        }

        public void Rotate(Vector3 eulers) => localRotation = m_LocalRotation * Quaternion.Euler(eulers);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// offsetMin and offsetMax are plain fields here, unrelated to sizeDelta or position,
        /// whereas Unity derives them from the anchors, size and anchored position; rect here
        /// always equals sizeDelta as well.
        /// </summary>
        public Vector2 sizeDelta = new Vector2(100, 100), offsetMin, offsetMax;
        // Anchors are taken to sit at the parent's pivot, so the anchored position is the local position.
        public Vector2 anchoredPosition { get => m_LocalPosition; set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Call(so, "Awake", false, null);
            Messages.Call(so, "OnEnable", false, null);
            return so;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Unity sends these messages to its console and log file; here they go to whatever
        /// Listener holds, which is standard output unless replaced, and LogException passes only
        /// the exception's ToString text.
        /// </summary>
        public static Action<LogType, string> Listener = (t, m) => Console.Out.WriteLine(t == LogType.Log ? m : $"[{t}] {m}");
        static void Send(LogType t, object m) => Listener?.Invoke(t, m?.ToString() ?? "Null");
        public static void Log(object message) => Send(LogType.Log, message);
        public static void LogWarning(object message) => Send(LogType.Warning, message);
        public static void LogError(object message) => Send(LogType.Error, message);
        public static void LogException(Exception e) => Send(LogType.Exception, e);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
