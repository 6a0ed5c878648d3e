/*
 * A pooled tyre mark: a trail renderer that the car holds at a wheel while drifting. When the
 * drift ends the car lets it go with Fadeout, which fades the mark away and returns it to the pool.
 */
using GarnoNo;
using UnityEngine;

public class WheelTrail : PoolableObject
{
    [SerializeField]
    private float fadeTime = 1f;

    private Color trailColor;

    public void ChangeSortingLayer(string sortingLayer)
    {
        trailRenderer.sortingLayerName = sortingLayer;
    }

    public void ChangeTrailColor(Color color)
    {
        trailColor = color;
        SetAlpha(1);
    }

    public void Fadeout()
    {
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", fadeTime, "easetype", iTween.EaseType.linear,
            "onupdate", "SetAlpha", "oncomplete", "OnFadeoutComplete"));
    }

    private void SetAlpha(float alpha)
    {
        trailRenderer.startColor = trailColor.ChangeAlpha(trailColor.a * alpha);
        trailRenderer.endColor = trailColor.ChangeAlpha(0);
    }

    private void OnFadeoutComplete()
    {
        Deactivate();
    }

    public override void Init()
    {
    }

    public override void CleanUp()
    {
        iTween.Stop(gameObject);
    }
}
