/*
 * Shows a single mission row in the missions popup and forwards its skip and claim taps to
 * MissionsManager. Initialize resets every visual part to a default and then applies one of four
 * states: skipped, completed (claimed tick or claim button), active (skip button), or locked
 * (details hidden). Rows are pooled objects, so each reuse must go back through Initialize.
 * CleanUp restores the detail group that the locked state turns off.
 */
using UnityEngine;
using GarnoNo;
using TMPro;
using UnityEngine.UI;
public class MissionButton : PoolableObject
{
    [HideInInspector]
    public BaseMission MissionInfo;
    [HideInInspector]
    public MissionsPopup Popup;
    [SerializeField]
    private Text explanationText;
    [SerializeField]
    private TextMeshProUGUI progressText;
    [SerializeField]
    private TextMeshProUGUI numberText;
    [SerializeField]
    private TextMeshProUGUI rewardAmountText;
    [SerializeField]
    private TextMeshProUGUI skipPriceText;
    [SerializeField]
    private Text skippedText;
    [SerializeField]
    private Text claimText;

    [SerializeField]
    private Image background;
    [SerializeField]
    private Image claimedTick;
    [SerializeField]
    private Image progressBackground;

    [SerializeField]
    private Button skipButton;
    [SerializeField]
    private Button claimButton;

    [SerializeField]
    private GameObject rewardGroup;
    [SerializeField]
    private GameObject detailGroup;

    [SerializeField]
    private Transform rubyIcon;

    /// <summary>
    /// A 1-based position in MissionsManager.Missions, from the list index plus one. The manager
    /// subtracts 1 again in MissionSkipped and MissionClaimed.
    /// </summary>
    private int missionNumber;


    public void Initialize(int number, bool isActive = false)
    {
        missionNumber = number;
        explanationText.text = MissionInfo.Description;
        // Progress is capped at the target, so a value of 7 against a target of 5 shows "5 / 5".
        var currentValue = MissionInfo.CurrentValue <= MissionInfo.Target ? MissionInfo.CurrentValue : MissionInfo.Target;
        progressText.text = string.Format("{0} / {1}", currentValue, MissionInfo.Target);
        rewardAmountText.text = string.Format("+{0}", MissionInfo.Reward);
        skipPriceText.text = string.Format("-{0}", MissionInfo.SkipPrice);
        numberText.text = number.ToString();
        progressBackground.sprite = MonoSingleton<GameManager>.Instance.GameSettings.NonActiveMissionProgressBackground;
        // Everything is reset here before the state branches because a pooled or refreshed row may
        // still show another state's elements.
        rewardGroup.gameObject.SetActive(true);
        detailGroup.gameObject.SetActive(true);
        skipButton.gameObject.SetActive(false);
        skippedText.gameObject.SetActive(false);
        claimedTick.gameObject.SetActive(false);
        claimButton.gameObject.SetActive(false);
        explanationText.color = rewardAmountText.color = Color.white;
        progressText.color = MonoSingleton<GameManager>.Instance.GameSettings.NonActiveMissionProgressColor;

        if (MissionInfo.IsSkipped)
        {
            background.color = MonoSingleton<GameManager>.Instance.GameSettings.SkippedColor;
            skippedText.gameObject.SetActive(true);
        }
        else if (MissionInfo.IsCompleted)
        {
            background.color = MonoSingleton<GameManager>.Instance.GameSettings.CompletedColor;
            if (MissionInfo.IsClaimed)
            {
                claimedTick.gameObject.SetActive(true);
            }
            else
            {
                claimButton.gameObject.SetActive(true);
            }
        }
        else
        {
            if (isActive)
            {
                background.color = MonoSingleton<GameManager>.Instance.GameSettings.ActiveColor;
                skipButton.gameObject.SetActive(true);
                progressText.color = MonoSingleton<GameManager>.Instance.GameSettings.ActiveMissionProgressColor;
                progressBackground.sprite = MonoSingleton<GameManager>.Instance.GameSettings.ActiveMissionProgressBackground;
                explanationText.color = MonoSingleton<GameManager>.Instance.GameSettings.ActiveMissionTextColor;
                // The skip button stays visible but is disabled when the player cannot afford the
                // skip price.
                skipButton.interactable = (GameManager.Instance.CanAfford(MissionInfo.SkipPrice));
            }
            else
            {
                background.color = MonoSingleton<GameManager>.Instance.GameSettings.InactiveColor;
                rewardGroup.gameObject.SetActive(false);
                progressText.text = string.Empty;
                // Locked future missions hide their reward, progress and details and show only a
                // placeholder description.
                explanationText.text = "???";
                detailGroup.SetActive(false);
            }

        }

        if (MissionsManager.Instance.CompletedMissionCount == GameManager.Instance.GameSettings.MissionCountToUnlockMultiplayerMode - 1)
        {
            claimText.text = "Unlock Multiplayer";
        }
        else
        {
            claimText.text = "领取";
        }
        claimText.text = "领取";

    }
    public void PopIn(float delay)
    {
        // Stops any running tween first, so a new pop does not fight an unfinished one on the same
        // scale.
        iTween.Stop(gameObject);
        // Starting from zero scale makes the row grow in from nothing once its delay runs out.
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash(
                    "scale", Vector3.one,
                    "time", 0.25f,
                    "delay", delay,
                    "easetype", iTween.EaseType.easeOutBack
                   ));
    }

    public void PopOut(float delay)
    {
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash(
                    "scale", Vector3.zero,
                    "time", 0.25f,
                    "delay", delay,
                    "easetype", iTween.EaseType.easeOutBack
                   ));
    }

    public void SkipButtonPressed()
    {
        MissionsManager.Instance.MissionSkipped(missionNumber);
        // The active mission has moved on after the skip, so the popup scrolls to the new one.
        Popup.ScrollToNewMission();
    }
    public void ClaimButtonPressed()
    {
        SoundManager.PlaySound(AudioTypes.HappySuccess);
        MissionsManager.Instance.MissionClaimed(missionNumber, rubyIcon);
    }

    public override void CleanUp()
    {
        // The locked state turns detailGroup off, so it is turned back on before the row returns
        // to the pool.
        detailGroup.SetActive(true);
    }

    public override void Init()
    {

    }
}
