/*
 * Plays the menu scroll sound each time the scroll content has moved farther than sensitivity
 * units since the last time the sound played.
 */
using UnityEngine;
using UnityEngine.UI;
using GarnoNo;

public class ScrollHapticController : RGMonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private float sensitivity = 10;
    private Vector2 lastHapticTriggeredPos;
    void Start()
    {
        scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        lastHapticTriggeredPos = Vector2.zero;
    }

    private void OnScrollValueChanged(Vector2 value)
    {
        // Distance is measured from where the sound last played, not from the previous frame. With
        // sensitivity 10, three moves of 4 units trigger the sound on the third, at 12 units.
        if(Vector2.Distance(scrollRect.content.anchoredPosition, lastHapticTriggeredPos) > sensitivity)
        {
            SoundManager.PlaySound(AudioTypes.MenuScroll);
            lastHapticTriggeredPos = scrollRect.content.anchoredPosition;
        }
    }
}
