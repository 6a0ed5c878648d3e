// Plain stand-in for part of the Unity engine: drawing, camera, animation, particles and sound.
// They keep the values they are given and nothing more (no pixels, no audio).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public void SetVector(string name, Vector4 value) => props[name] = value;
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public Color startColor = Color.white, endColor = Color.white;
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Camera() { all.Add(this); }
        static IEnumerable<Camera> Live => all.Where(c => c.alive && c.m_Enabled && c.gameObject.activeInHierarchy);
        /// <summary>
        /// If no live camera has the MainCamera tag, this stub falls back to the first live camera
        /// with any tag. Unity's Camera.main gives null in that case.
        /// </summary>
        public static Camera main => Live.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Live.FirstOrDefault();
    }

    public enum RenderMode { ScreenSpaceOverlay = 0 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public Canvas rootCanvas
        {
            get
            {
                var r = this;
                for (var t = transform.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; }
                return r;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    /// <summary>Keeps its parameters; it plays no states.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AudioClip : Object
    {
        /// <summary>Length in seconds (settable here; 1 s unless set).</summary>
        public float length { get; set; } = 1f;
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays on awake; isPlaying for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public UnityEngine.Audio.AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] double started;
        public bool isPlaying => playing && clip != null && Time.unscaled - started < clip.length;
        public void Play() { if (clip == null) return; playing = true; started = Time.unscaled; }
        public void Stop() => playing = false;
        internal override void OnEngineEnable() { if (!playing) Play(); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public struct ParticleCollisionEvent { }

    public class ParticleSystemRenderer : Renderer { }

    /// <summary>Keeps its module values; it emits nothing.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }

        // Modules are views on their particle system, as in Unity: setting a copy's property changes the system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get => ps.m_StartColor; set => ps.m_StartColor = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve rateOverTime { get => ps.m_RateOverTime; set => ps.m_RateOverTime = value; }
            public MinMaxCurve rateOverDistance { get => ps.m_RateOverDistance; set => ps.m_RateOverDistance = value; }
        }

        internal MinMaxGradient m_StartColor = Color.white;
        internal MinMaxCurve m_RateOverTime = 10f, m_RateOverDistance = 0f;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public void Play() { }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        /// <summary>
        /// This is always false in this stub, so code inside a GUILayout button check never runs.
        /// In Unity it returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static bool enabled { get; set; } = true;
        public static bool deviceStatsEnabled { get; set; } = true;
    }
}

namespace UnityEngine.Rendering
{
    // Nothing of it is used, but Car.cs imports the namespace.
    public class SortingGroup : Behaviour { }
}
