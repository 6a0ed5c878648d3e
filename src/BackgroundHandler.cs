/*
 * Sets the background colour of the camera, at once or (animate) tweened over a second, as the
 * road levels change.
 */
using UnityEngine;

public class BackgroundHandler : MonoBehaviour
{
    [SerializeField]
    private Camera targetCamera;
    [SerializeField]
    private float animationTime = 1f;

    public void ChangeBackgroundColor(Color color, bool animate = false)
    {
        iTween.StopByName(gameObject, "BackgroundColor");
        if (!animate)
        {
            targetCamera.backgroundColor = color;
            return;
        }

        iTween.ValueTo(gameObject, iTween.Hash("name", "BackgroundColor", "from", targetCamera.backgroundColor, "to", color, "time", animationTime,
            "easetype", iTween.EaseType.linear, "onupdate", "OnColorUpdate"));
    }

    private void OnColorUpdate(Color color)
    {
        targetCamera.backgroundColor = color;
    }
}
