/*
 * Marks the start of a run. At Start the flag and label are transparent and the line has zero
 * width. ShowElements fades them in and widens the line. When the player's car enters the trigger,
 * the camera starts following and HideElements fades everything out, shrinks the line and enlarges
 * the label, then deactivates the object. Every tween ignores the time scale.
 */
using UnityEngine;
using TMPro;
using GarnoNo;

#pragma warning disable CS0618
public class StartLine : RGMonoBehaviour 
{
    [SerializeField] private SpriteRenderer line;
    [SerializeField] private Camera2DFollow cameraFollow;

    [SerializeField] private TextMeshPro text;
    [SerializeField] private SpriteRenderer flag;

    /// <summary>
    /// Чекаем, пересекла ли линию наша машинка, чтоб запустить камеру и спрятать метку старта.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a collider tagged Car whose Car component belongs to the player counts; other cars
        // pass with no effect.
        if (collision.CompareTag("Car") && collision.GetComponent<Car>().IsPlayer)
        {
            cameraFollow.StartFollowing();
            HideElements();
        }
    }

    private void Start()
    {
        ColorUpdate(0);
        // Vector3.up is (0, 1, 0), so the line starts at zero x scale and stays invisible until
        // ShowElements widens it to 1.
        line.gameObject.transform.localScale = Vector3.up;
    }

    private void HideElements()
    {
        // Stops a show fade still running on this object so it cannot fight the fade-out; the
        // line's scale tween lives on the line's own object.
        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutSine, "onUpdate", "ColorUpdate", "onupdatetarget", gameObject,
            "ignoretimescale", true));

        iTween.ScaleTo(line.gameObject, iTween.Hash("x", 0, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine,
            "ignoretimescale", true));

        // Grows the label to five times its size over 1.2 seconds. This is the longest of the
        // three tweens, so its completion deactivates the start line only after the fade and
        // shrink have finished.
        iTween.ValueTo(text.gameObject, iTween.Hash("from", text.rectTransform.sizeDelta, "to", text.rectTransform.sizeDelta * 5, "time", 1.2f,
            "easetype", iTween.EaseType.easeOutSine, "physics", true, "onupdate", "OnTextSizeUpdate", "onupdatetarget", gameObject, "oncomplete", "OnAnimationComplete", "oncompletetarget", gameObject,
            "ignoretimescale", true));
    }

    public void ShowElements()
    {
        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.25f, "easetype", iTween.EaseType.easeOutSine, "onUpdate", "ColorUpdate", "onupdatetarget", gameObject,
            "ignoretimescale", true));

        iTween.ScaleTo(line.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.25f, "easetype", iTween.EaseType.easeOutSine,
            "ignoretimescale", true));
    }

    void OnTextSizeUpdate(Vector2 newSize)
    {
        text.rectTransform.sizeDelta = newSize;
    }

    void OnAnimationComplete()
    {
        gameObject.SetActive(false);
    }

    void ColorUpdate(float value)
    {
        text.color = text.color.ChangeAlpha(value);
        flag.color = flag.color.ChangeAlpha(value);
    }
}
