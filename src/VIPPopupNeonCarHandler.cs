/*
 * Pulses two neon images together between full and 0.3 alpha, two seconds each way, forever.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0618
public class VIPPopupNeonCarHandler : RGMonoBehaviour
{
    [SerializeField] private Image neonTop;
    [SerializeField] private Image neonBot;

    // Use this for initialization
    void Start()
    {
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 1.0f,
                "to", 0.3f,
                "time", 2.0f,
                "looptype", iTween.LoopType.pingPong,
                "easetype", iTween.EaseType.easeInOutSine,
                "onupdate", "OnNeonUpdate"));
    }

    private void OnNeonUpdate(float val)
    {
        Color newColor = neonTop.color.ChangeAlpha(val);
        // Both images get neonTop's colour, so neonBot also takes neonTop's RGB and only the alpha
        // is animated.
        neonTop.color = neonBot.color = newColor;
    }
}
