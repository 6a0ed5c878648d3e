/*
 * Shows one tutorial prompt at a time: tap and hold, hold, or release. Each Show method
 * deactivates all three prompts, activates the chosen one and fades the canvas group in. Hide
 * fades out and then deactivates every prompt. Fades take a quarter second and ignore the time
 * scale.
 */
using GarnoNo;
using UnityEngine;

#pragma warning disable CS0618
public class Tutorial : RGMonoBehaviour
{
    [SerializeField] private GameObject tapAndHold;

    [SerializeField] private GameObject hold;
    [SerializeField] private GameObject release;

    private CanvasGroup _cg;
    private CanvasGroup cg
    {
        get
        {
            // The canvas group is looked up on first use and cached.
            return _cg != null ? _cg : (_cg = GetComponent<CanvasGroup>());
        }
    }

    public void ShowTapAndHold()
    {
        ResetPanels();
        tapAndHold.SetActive(true);
        FadeIn();
    }

    public void ShowHold()
    {
        ResetPanels();
        hold.SetActive(true);
        FadeIn();
    }

    public void ShowRelease()
    {
        ResetPanels();
        release.SetActive(true);
        FadeIn();
    }

    public void Hide()
    {
        FadeOut();
    }

    void ResetPanels()
    {
        hold.SetActive(false);
        release.SetActive(false);
        tapAndHold.SetActive(false);
    }

    void FadeIn()
    {
        // Stopping first cancels a running fade-out, whose completion would otherwise deactivate
        // the prompt just shown.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", cg.alpha, "to", 1.0f, "time", 0.25f, "ignoretimescale", true, "onupdate", "OnFadeUpdate"));
    }

    void FadeOut()
    {
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", cg.alpha, "to", 0.0f, "time", 0.25f, "ignoretimescale", true, "onupdate", "OnFadeUpdate", "oncomplete", "ResetPanels"));
    }

    void OnFadeUpdate(float val)
    {
        cg.alpha = val;
    }
}
