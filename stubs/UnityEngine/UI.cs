// Plain stand-in for part of the Unity engine: UnityEvents, the event-system types and the uGUI
// components (Graphic, Image, Text, Button, Toggle, ScrollRect, InputField...). They keep their values.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { LatePreRender = 4 }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Canvas canvas => GetComponentInParent<Canvas>(true);
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : sprite; set => m_OverrideSprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        // The selected object, which Unity's EventSystem keeps.
        internal static GameObject selected;
        public bool interactable = true;
        public Graphic targetGraphic;

        // Moves the selection here: the old object's selectables get OnDeselect, this object's OnSelect.
        public void Select()
        {
            var old = selected;
            if (old == gameObject) return;
            selected = gameObject;
            var data = new BaseEventData();
            if (old) foreach (var s in old.GetComponents<Selectable>()) s.OnDeselect(data);
            foreach (var s in gameObject.GetComponents<Selectable>()) s.OnSelect(data);
        }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        [SerializeField] Vector2 m_Normalized;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
        public float horizontalNormalizedPosition { get => m_Normalized.x; set => SetNormalized(new Vector2(value, m_Normalized.y)); }
        public float verticalNormalizedPosition { get => m_Normalized.y; set => SetNormalized(new Vector2(m_Normalized.x, value)); }
        void SetNormalized(Vector2 value) { if (m_Normalized == value) return; m_Normalized = value; onValueChanged.Invoke(value); }
        public virtual void Rebuild(CanvasUpdate executing) { }
    }

    public class InputField : Selectable
    {
        public Graphic placeholder;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty here, so sizes are not refreshed; Unity's ForceRebuildLayoutImmediate recalculates
        /// the layout groups and content size fitters under the given root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
