/*
 * Base of every popup. PopupManager.Show calls OnPreInit (which subclasses extend, e.g. to turn
 * the dimmed background off), places the popup and opens it, at once or with a scale-in. Close
 * reports the popup through OnClose, scales it out after the delay, returns any pooled objects
 * it holds to the pool and destroys it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GarnoNo.Popup
{
    public class PopupBase : MonoBehaviour
    {
        private static readonly float AnimationTime = 0.2f;

        public UnityAction<PopupBase> OnClose;

        public bool ShowBackground { get; set; }

        private bool isClosing;

        public virtual void OnPreInit()
        {
            ShowBackground = true;
        }

        public void Open(float delay, bool openImmediately)
        {
            iTween.Stop(gameObject);
            if (openImmediately && delay <= 0)
            {
                transform.localScale = Vector3.one;
                return;
            }

            transform.localScale = Vector3.zero;
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", openImmediately ? 0.01f : AnimationTime,
                "delay", delay, "easetype", iTween.EaseType.easeOutBack, "ignoretimescale", true));
        }

        public virtual void Close(float delay = 0)
        {
            if (isClosing)
                return;
            isClosing = true;

            OnClose?.Invoke(this);

            iTween.Stop(gameObject);
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", AnimationTime, "delay", delay,
                "easetype", iTween.EaseType.easeInBack, "oncomplete", "OnCloseAnimationComplete", "ignoretimescale", true));
        }

        private void OnCloseAnimationComplete()
        {
            // Pooled items shown in the popup (e.g. mission buttons) go back to the pool instead
            // of being destroyed with it.
            foreach (var pooled in GetComponentsInChildren<PoolableObject>())
                pooled.Deactivate();

            Destroy(gameObject);
        }
    }
}
