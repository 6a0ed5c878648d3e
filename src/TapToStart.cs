/*
 * Pulses the tap-to-start label forever between its starting colour and the same colour at 0.3
 * alpha, two seconds each way.
 */
using System.Collections;
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0618
public class TapToStart : RGMonoBehaviour 
{
    [SerializeField] private Text text;

    void Start()
    {
        StartAnimation();
    }

    private void StartAnimation()
    {
        // The from colour is read once here, so the pulse always returns to the alpha the text had
        // at Start.
        Hashtable anim = new Hashtable
        {
            { "from", text.color },
            { "to", new Color(text.color.r, text.color.g, text.color.b, 0.3f) },
            { "time", 2.0f },
            { "easetype", iTween.EaseType.easeInOutSine },
            { "loopType", "pingPong" },
            {"onupdate", "OnColorUpdated"}
        };

        iTween.ValueTo(gameObject, anim);
    }

    void OnColorUpdated(Color color)
    {
        text.color = color;
    }
}
