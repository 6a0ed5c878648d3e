/*
 * One page of the consent dialog. FadeIn shows the page and fades its CanvasGroup in; FadeOut
 * fades it out, hides it and then calls onComplete (the dialog opens the next page from there).
 */
using UnityEngine;
using UnityEngine.Events;

namespace GarnoNo.CustomConsentDialog
{
    public class CustomConsentDialogPageHandler : MonoBehaviour
    {
        [SerializeField]
        private float fadeTime = 0.2f;

        private CanvasGroup _canvasGroup;
        private CanvasGroup canvasGroup => _canvasGroup ?? (_canvasGroup = GetComponent<CanvasGroup>());

        private UnityAction onFadeOutComplete;

        public void FadeIn()
        {
            gameObject.SetActive(true);
            iTween.Stop(gameObject);
            canvasGroup.alpha = 0;
            canvasGroup.interactable = canvasGroup.blocksRaycasts = true;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", fadeTime,
                "onupdate", "OnFadeUpdate", "ignoretimescale", true));
        }

        public void FadeOut(UnityAction onComplete)
        {
            onFadeOutComplete = onComplete;
            canvasGroup.interactable = canvasGroup.blocksRaycasts = false;
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, iTween.Hash("from", canvasGroup.alpha, "to", 0f, "time", fadeTime,
                "onupdate", "OnFadeUpdate", "oncomplete", "OnFadeOutComplete", "ignoretimescale", true));
        }

        private void OnFadeUpdate(float alpha)
        {
            canvasGroup.alpha = alpha;
        }

        private void OnFadeOutComplete()
        {
            gameObject.SetActive(false);
            onFadeOutComplete();
        }
    }
}
