/*
 * Presents the daily reward calendar. Initialize pops the day tiles in one after another, then the
 * claim button, and records how many days the manager had claimed before this claim. A claim calls
 * DailyRewardsManager.DailyRewardButtonPressed, either directly or after an ad with gems doubled.
 * The popup then closes right away, or, when the day-five claim unlocked a car, it first plays the
 * car unlock panel.
 */
using GarnoNo;
using GarnoNo.Popup;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardsPopup : PopupBase
{
    [SerializeField]
    private List<DailyRewardButton> buttons;

    [SerializeField]
    private Button claimButton;

    [SerializeField]
    private GameObject rewardPanel;

    [SerializeField]
    private GameObject carUnlockedPanel;

    [SerializeField]
    private GameObject carGroup;

    [SerializeField]
    private GameObject carUnlockedText;

    [SerializeField]
    private Image CarClaimImage;
    [SerializeField]
    private Image CarClaimShadow;

    public int claimedDay;

    public void Initialize(int claimedDay)
    {
        SoundManager.PlaySound(AudioTypes.Popup);

        //Popup animation
        float popDelayStep = .1f;
        // The first tile starts at 0.5 s and each later tile 0.1 s after the one before. The claim
        // button starts 0.2 s after the last tile. With five tiles, they begin at 0.5, 0.6, 0.7,
        // 0.8 and 0.9 s, and the claim button at 1.2 s.
        float delayTime = .5f;


        claimButton.transform.localScale = Vector3.zero;
        claimButton.interactable = true;

        foreach (var btn in buttons)
        {
            // Any earlier tween is stopped before the scale is reset, so a tween still running
            // from a previous show can't fight the new one.
            iTween.Stop(btn.gameObject);
            btn.transform.localScale = Vector3.zero;
            iTween.ScaleTo(btn.gameObject, iTween.Hash("scale", Vector3.one, "time", .25f, "delay", delayTime, "easetype", iTween.EaseType.easeOutBack));

            delayTime += popDelayStep;
        }
        delayTime += popDelayStep * 2;

        iTween.ScaleTo(claimButton.gameObject, iTween.Hash("scale", Vector3.one, "time", .25f, "delay", delayTime, "easetype", iTween.EaseType.easeOutBack));

        // This is the day count from before the claim. ClaimRoutine compares it with 4 to detect a
        // day-five claim.
        this.claimedDay = claimedDay;

    }

    void OnClaimButtonValueUpdate(float val)
    {
        // Maps val 0..1 to brightness 1..0.5 while keeping hue and saturation.
        var deltaV = Mathf.Lerp(1f, .5f, val);
        var colorHSV = new ColorHSV(claimButton.targetGraphic.color);
        colorHSV.v = deltaV;
        claimButton.targetGraphic.color = colorHSV;
    }

    public List<DailyRewardButton> GetButtons()
    {
        return buttons;
    }

    public void OKButtonPressed()
    {
        SoundManager.PlaySound(AudioTypes.DailyClaim);
        StartCoroutine(ClaimRoutine());
    }

    public void OKButtonPressedAD()
    {
        // The ad callback claims with mul 2, doubling the gems paid.
        SDKManager.Instance.OnADClick(OKButtonPressedADCallBack);
    }

    public void OKButtonPressedADCallBack()
    {
        SoundManager.PlaySound(AudioTypes.DailyClaim);
        StartCoroutine(ClaimRoutine(2));
    }

    IEnumerator ClaimRoutine(int mul = 1)
    {
        int carCountBefore = MonoSingleton<DailyRewardsManager>.Instance.ClaimedCars;
        MonoSingleton<DailyRewardsManager>.Instance.DailyRewardButtonPressed(mul);

        // The count is read after the claim, so it includes a car that was just unlocked.
        int currentCarCount = MonoSingleton<DailyRewardsManager>.Instance.ClaimedCars;

        // When the day-five claim unlocked a car, whichever car it is, the car screen shows the
        // image at count minus one. For example, the first unlock leaves the count at 1 and shows
        // DailyCarImages[0], the image the tile showed before the claim.
        if(claimedDay == 4 && currentCarCount > carCountBefore)
        {
            var img = MonoSingleton<DailyRewardsManager>.Instance.DailyCarImages[currentCarCount-1];
            CarClaimShadow.sprite = img;
            CarClaimImage.sprite = img;
            StartCoroutine(CarClaimRoutine());
        }
        else
        {
            // The button is disabled before closing so a second tap can't claim again while the
            // popup closes.
            claimButton.interactable = false;
            Close(0f);
        }
        
        yield return null;
    }

    /// <summary>
    /// The car scales to 1.5 over 2 s while the text pops in over 0.5 s. The unlock sound plays at
    /// 0.5 s, both shrink away from 2.5 s, and Close(.5f) runs alongside the shrink.
    /// </summary>
    IEnumerator CarClaimRoutine()
    {
        rewardPanel.SetActive(false);
        carUnlockedPanel.SetActive(true);
        carGroup.transform.localScale = carUnlockedText.transform.localScale = Vector3.zero;

        iTween.ScaleTo(carGroup, iTween.Hash("scale", Vector3.one * 1.5f, "time", 2f, "easetype", iTween.EaseType.easeOutExpo));
        iTween.ScaleTo(carUnlockedText, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutBack));

        yield return new WaitForSeconds(.5f);
        SoundManager.PlaySound(AudioTypes.DailyCarUnlock);

        yield return new WaitForSeconds(2f);

        iTween.ScaleTo(carGroup, iTween.Hash("scale", Vector3.zero, "time", .5f, "easetype", iTween.EaseType.easeInBack));
        iTween.ScaleTo(carUnlockedText, iTween.Hash("scale", Vector3.zero, "time", .5f, "easetype", iTween.EaseType.easeInBack));

        Close(.5f);

    }
}
