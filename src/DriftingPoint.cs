/*
 * Shows a floating number that counts up while it follows a given position, then fades out and
 * returns itself to its pool. Init starts counting from zero, Step is called with the position to
 * follow, and EndDrifting starts the fade. When the fade ends, OnAnimationCompleted calls
 * Deactivate, and CleanUp makes the text opaque again for the next use.
 */
using GarnoNo;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// floating score text that counts up and fades out
/// </summary>
public class DriftingPoint : PoolableObject
{
    [SerializeField] private float increaseValue = 1;

    [SerializeField] private TextMeshPro text;

    private bool isCounting;
    private float driftingValue;

    public override void CleanUp()
    {
        isCounting = false;
        // Puts the alpha back to 1 because EndDrifting left it at 0, so a reused instance is
        // visible again.
        OnAlphaChange(1);
    }

    public override void Init()
    {
        driftingValue = 0;
        isCounting = true;
    }

    public void Step(Vector3 position)
    {
        if (isCounting)
        {
            //update text every 5 frames
            if ((Time.frameCount % 5) == 0)
            {
                // The amount is scaled to 60 frames a second. At 60 fps, deltaTime of about 0.0167
                // times 60 adds about 1 × increaseValue per update, and there are 12 updates a
                // second.
                driftingValue += Time.deltaTime * increaseValue * 60;
                text.SetText(string.Format("{0:F1}", driftingValue));
            }

            transform.position = position;
        }
    }

    public void EndDrifting()
    {
        isCounting = false;
        // Stops any running tween on this object so that two fades never drive the alpha at once.
        iTween.Stop(gameObject);
        Hashtable hash = new Hashtable();
        hash.Add("from", text.color.a);
        hash.Add("to", 0f);
        hash.Add("time", .5f);
        hash.Add("easetype", iTween.EaseType.easeInSine);
        hash.Add("onupdate", "OnAlphaChange");
        hash.Add("oncomplete", "OnAnimationCompleted");
        iTween.ValueTo(gameObject, hash);
    }

    private void OnAlphaChange(float alpha)
    {
        text.color = text.color.ChangeAlpha(alpha);
    }

    private void OnAnimationCompleted()
    {
        Deactivate();
    }
}
