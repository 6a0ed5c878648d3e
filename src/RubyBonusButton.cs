/*
 * A button that grants a fixed ruby bonus, whose amount is shown in its label. A tap goes through
 * SDKManager.OnADClick, which is given OnTapCallBack to grant the reward. A second path listens to
 * MAX rewarded-ad events: AddEventsHandler subscribes once, the reward event sets a flag, and the
 * hidden event grants the bonus only if that flag was set, then unsubscribes. Both paths add the
 * currency with an animation starting from this button, play the bonus sound and raise
 * OnRewardCollected.
 */
using UnityEngine;
using TMPro;
using GarnoNo;
using UnityEngine.Events;

public class RubyBonusButton : RGMonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI bonusAmountText;

    public UnityAction OnRewardCollected;
    private void Start()
    {
        bonusAmountText.text = GameManager.Instance.GameSettings.BonusRubyButtonIncrease.ToString();
    }

    public void OnTapCallBack()
    {

        // The currency panel may be absent; the sound and OnRewardCollected still run in that
        // case.
        if (GameManager.Instance.CurrencyPanel != null)
        {
            GameManager.Instance.CurrencyPanel.AddValueWithAnimation(transform, GameManager.Instance.GameSettings.BonusRubyButtonIncrease, true);

        }

        SoundManager.PlaySound(AudioTypes.RubyBonus);

        if (OnRewardCollected != null)
            OnRewardCollected();
    }


    public void OnTap()
    {
        SDKManager.Instance.OnADClick(OnTapCallBack);
    }

    public void RubyBonusScaleOut()
    {
        // When the shrink finishes, OnHideAnimationComplete deactivates the object;
        // RubyBonusScaleIn does not reactivate it.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", .25f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "OnHideAnimationComplete"));
    }

    public void RubyBonusScaleIn()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 1f, "time", .25f, "easetype", iTween.EaseType.easeOutBack));
    }

    private void OnHideAnimationComplete()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps AddEventsHandler and RemoveEvents paired, so repeated calls neither add the handlers
    /// twice nor try to remove handlers that are not there.
    /// </summary>
    bool isEventsAdded = false;
    public void AddEventsHandler()
    {
        if (isEventsAdded)
            return;
        isEventsAdded = true;
        MaxSdkCallbacks.OnRewardedAdFailedToDisplayEvent += OnRewardedVideoFailedToPlayEvent;
        MaxSdkCallbacks.OnRewardedAdReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MaxSdkCallbacks.OnRewardedAdHiddenEvent += OnRewardedVideoClosedEvent;
    }

    public void Shake()
    {
        // The shake is skipped while the button is inactive in the hierarchy.
        if (gameObject.activeInHierarchy)
            iTween.ShakeRotation(gameObject, iTween.Hash("z", 10f, "time", .3f, "easetype", iTween.EaseType.linear));
    }

    public void RemoveEvents()
    {
        if (!isEventsAdded)
            return;
        isEventsAdded = false;
        MaxSdkCallbacks.OnRewardedAdFailedToDisplayEvent -= OnRewardedVideoFailedToPlayEvent;
        MaxSdkCallbacks.OnRewardedAdReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MaxSdkCallbacks.OnRewardedAdHiddenEvent -= OnRewardedVideoClosedEvent;
    }

    /// <summary>
    /// Set when the ad reports a reward and cleared on close, so closing an ad without a reward
    /// grants nothing.
    /// </summary>
    bool isRewarded = false;
    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, int error)
    {
        RemoveEvents();
    }


    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, MaxSdkBase.Reward reward)
    {
        isRewarded = true;
    }


    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        if (isRewarded)
        {
            isRewarded = false;

            if (GameManager.Instance.CurrencyPanel != null)
            {
                GameManager.Instance.CurrencyPanel.AddValueWithAnimation(transform, GameManager.Instance.GameSettings.BonusRubyButtonIncrease, true);

            }

            SoundManager.PlaySound(AudioTypes.RubyBonus);

            if (OnRewardCollected != null)
                OnRewardCollected();
        }
        // The handlers are removed after every close, rewarded or not, so AddEventsHandler must be
        // called again before the next ad.
        RemoveEvents();
    }
    private void OnDisable()
    {
        // Disabling the button also drops the ad subscriptions.
        RemoveEvents();
    }
}
