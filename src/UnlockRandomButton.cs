/*
 * Shows whether the unlock button is affordable. Affordable means full background alpha and a
 * pulsing scale; otherwise the scale is 1 and the alpha 0.4. SetAffordState reapplies only on a
 * change, and CanAfford reports the last state, which is false before any call.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0618
public class UnlockRandomButton : MonoBehaviour  
{
    private bool canAffordToBuy;
    private bool hasSetInitialState;

    [SerializeField] private Image buttonBackground;

    void Start()
    {
        hasSetInitialState = false;
    }

    private void HighlightButton()
    {
        if (buttonBackground != null)
            buttonBackground.color = buttonBackground.color.ChangeAlpha(1);

        iTween.Stop(gameObject);

        // The pulse runs between the current scale and 1.07 times it, 0.3 seconds each way; from
        // scale 1 that is 1 to 1.07.
        Vector3 originalScale = transform.localScale;

        iTween.ScaleTo(gameObject,
            iTween.Hash(
                "scale",
                originalScale * 1.07f,
                "time",
                0.3f,
                "looptype",
                "pingpong",
                "easetype",
                iTween.EaseType.easeInOutSine
            )
        );
    }

    private void NotEnoughCurrencyState()
    {
        iTween.Stop(gameObject);

        transform.localScale = Vector3.one;

        if (buttonBackground != null)
            buttonBackground.color = buttonBackground.color.ChangeAlpha(0.4f);
    }

    public void SetAffordState(bool canAfford)
    {
        // hasSetInitialState makes the first call apply even when it matches the default false.
        if (canAffordToBuy == canAfford && hasSetInitialState)
            return;

        hasSetInitialState = true;
        canAffordToBuy = canAfford;

        if (canAffordToBuy)
        {
            HighlightButton();
        }
        else
        {
            NotEnoughCurrencyState();
        }
    }

    public bool CanAfford()
    {
        return canAffordToBuy;
    }
}
