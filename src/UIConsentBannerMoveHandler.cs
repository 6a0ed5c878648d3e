/*
 * Applies the configured screen offset when Helper.IsIPhoneX is true. It also moves the banner 75
 * units further down while full consent is missing, and rechecks whenever the consent manager
 * signals a change.
 */
using GarnoNo;
using UnityEngine;

#pragma warning disable CS0618
public class UIConsentBannerMoveHandler : RGMonoBehaviour
{
    private Vector2 initialPosition;

    private void Start()
    {
        if (Helper.IsIPhoneX)
        {
            rectTransform.anchoredPosition += Vector2.down * GarnoNo.MonoSingleton<GameManager>.Instance.GameSettings.IPhoneXUIPositionOffset;
        }

        // Recorded after the screen offset, so ConsentCheck always positions from this point and
        // repeated checks never stack the 75-unit move.
        initialPosition = rectTransform.anchoredPosition;

        var consentManager = GarnoNo.MonoSingleton<CustomConsentDialogManager>.Instance;
        consentManager.ConsentCheckListener += ConsentCheck;

        ConsentCheck();
    }

    private void ConsentCheck()
    {
        if (!MonoSingleton<CustomConsentDialogManager>.Instance.FullConsent)
        {
            rectTransform.anchoredPosition = initialPosition + Vector2.down * 75;
        }
        else
        {
            rectTransform.anchoredPosition = initialPosition;
        }
    }
}
