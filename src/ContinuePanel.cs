/*
 * Runs the continue offer as a coroutine: a ring drains over GameSettings.ContinueTime while tick
 * and tock sounds alternate every half second, and the skip button fades in just before
 * NoThanksRevealTime. The loop ends early when isCountdownEnded is set, either by the skip button,
 * by AdFinished, or by the ad-hidden callback after a reward. The caller then reads willContinue
 * to learn which way it ended. Rewarded-ad callbacks are registered in OnEnable and removed in
 * OnDisable, and the timer stands still while isAdInProgress is true. FadeOut hides the panel
 * afterwards and ResetImages returns it to its hidden state.
 */
using UnityEngine;
using UnityEngine.UI;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;
using System.Collections;

public class ContinuePanel : RGMonoBehaviour
{
    [SerializeField]
    private PopupLoading loadingPopupTemplate;

    private PopupLoading loadingPopup;

    [SerializeField]
    private Button noThanksButton;

    [SerializeField]
    private Image countdownRing;

    [SerializeField]
    private Transform countdownImage;

    /// <summary>
    /// Button handlers and ad callbacks set this to break the countdown loop on its next check.
    /// BeginCountdown clears it both at its start and on exit, so a stale value can't end the next
    /// countdown.
    /// </summary>
    [SerializeField]
    private bool isCountdownEnded;

    [SerializeField]
    private Image glowImage;

    /// <summary>
    /// While true, the countdown timer and the tick sounds are paused. The ad failure and ad hidden
    /// callbacks clear it.
    /// </summary>
    private bool isAdInProgress;
    private bool didShowAd;

    /// <summary>
    /// The caller reads this after BeginCountdown returns. It becomes true only after a rewarded ad
    /// pays out or AdFinished runs, and it is reset to false when each countdown starts.
    /// </summary>
    public bool willContinue { get; private set; }

    private CanvasGroup _cg;
    /// <summary>
    /// The CanvasGroup is looked up on first use and cached after that, so later reads don't repeat
    /// GetComponent.
    /// </summary>
    private CanvasGroup cg
    {
        get
        {
            if (_cg == null)
            {
                _cg = GetComponent<CanvasGroup>();
            }
            return _cg;
        }
    }
    /// <summary>
    /// The caller must run this with StartCoroutine. It returns once the timer reaches ContinueTime
    /// or isCountdownEnded is set. delay is how long the countdown image waits before scaling in.
    /// </summary>
    public IEnumerator BeginCountdown(float delay, float delayStep)
    {
        // These lines put the visuals in their start state: the glow is transparent, the image is
        // at zero scale, the ring is full and the skip button is invisible at full size.
        OnGlowFadeUpdate(0);
        countdownImage.localScale = Vector3.zero;
        noThanksButton.transform.localScale = Vector3.one;
        scaleInEase = iTween.EaseType.easeOutBack;

        countdownRing.fillAmount = 1;
        OnNoThanksFadeUpdate(0f);

        float countdownDelayTime = delay;
        iTween.ScaleTo(countdownImage.gameObject, iTween.Hash("scale", Vector3.one, "time", .5f, "delay", countdownDelayTime, "easetype", iTween.EaseType.easeOutBack));
        countdownDelayTime += delayStep;
        // iTween calls OnGlowFadeUpdate by name on this GameObject, fading the glow in over one
        // second.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "onupdate", "OnGlowFadeUpdate", "easetype", iTween.EaseType.linear));

        cg.blocksRaycasts = cg.interactable = true;
        cg.alpha = 1;

        float timer = 0;
        bool noThanksRevealed = false;
        willContinue = false;
        isCountdownEnded = false;

        // The skip fade starts this long before NoThanksRevealTime so that it finishes exactly at
        // that time. For example, a 3 s reveal time starts the fade at 2.5 s.
        float noThanksPopTime = .5f;

        float tickTockTimer = 0;
        float tickTockRate = .5f;
        bool tick = false;
        while (timer < GameManager.Instance.GameSettings.ContinueTime)
        {
            if (!isAdInProgress)
            {
                timer += TimeManager.DeltaTime;
                tickTockTimer += TimeManager.DeltaTime;
            }

            // Subtracting the rate instead of zeroing the timer keeps the leftover time, so a long
            // frame doesn't shift the rhythm. Only one sound plays per frame, even if more than
            // one interval has passed.
            if (tickTockTimer >= tickTockRate)
            {
                tickTockTimer -= tickTockRate;
                if (tick) { SoundManager.PlaySound(AudioTypes.Tick); }
                else { SoundManager.PlaySound(AudioTypes.Tock); }

                tick = !tick;
            }

            // The ring drains from 1 to 0. With ContinueTime 5 and timer 2, it shows 0.6.
            countdownRing.fillAmount = 1 - timer / GameManager.Instance.GameSettings.ContinueTime;

            if (!noThanksRevealed && timer >= GameManager.Instance.GameSettings.NoThanksRevealTime - noThanksPopTime)
            {
                noThanksRevealed = true;
                // The tween runs on the button, so onupdatetarget and oncompletetarget route its
                // values and its end to this panel's handlers. The button becomes clickable only
                // when the fade completes.
                iTween.ValueTo(noThanksButton.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", noThanksPopTime, "easetype", iTween.EaseType.linear, "onupdate", "OnNoThanksFadeUpdate", "onupdatetarget", gameObject, "oncomplete", "OnNoThanksFadeComplete", "oncompletetarget", gameObject));
            }

            // The flag is checked before yielding, so a flag set during this frame ends the loop
            // without waiting for another frame.
            if (isCountdownEnded) break;

            yield return null;
        }

        isCountdownEnded = false;
        // The button is disabled on exit so a late tap can't count after the decision. Only
        // OnNoThanksFadeComplete makes it clickable again.
        noThanksButton.interactable = false;
        scaleOutEase = iTween.EaseType.easeInBack;
        yield break;
    }

    void OnGlowFadeUpdate(float val)
    {
        // ChangeAlpha replaces only the alpha, so the glow keeps its tint while fading.
        glowImage.color = glowImage.color.ChangeAlpha(val);
    }

    void OnNoThanksFadeUpdate(float val)
    {
        noThanksButton.targetGraphic.color = noThanksButton.targetGraphic.color.ChangeAlpha(val);
    }

    void OnNoThanksFadeComplete()
    {
        noThanksButton.interactable = true;
    }

    void Start()
    {

    }

    private void RemoveEvents()
    {
        MaxSdkCallbacks.OnRewardedAdFailedToDisplayEvent -= OnRewardedVideoFailedToPlayEvent;
        MaxSdkCallbacks.OnRewardedAdReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MaxSdkCallbacks.OnRewardedAdHiddenEvent -= OnRewardedVideoClosedEvent;
    }
    /// <summary>
    /// Input is turned off before the quarter-second fade starts, so the panel can't be tapped
    /// while it fades. ResetImages then leaves it fully hidden.
    /// </summary>
    public IEnumerator FadeOut()
    {
        float timer = 0;
        cg.blocksRaycasts = cg.interactable = false;
        while (timer < .25f)
        {
            timer += TimeManager.DeltaTime;
            cg.alpha = 1 - timer / .25f;
            yield return null;
        }

        ResetImages();

        yield break;
    }
    /// <summary>
    /// The running scale tween is stopped first so it can't overwrite the scale set here.
    /// </summary>
    public void ResetImages()
    {
        iTween.Stop(countdownImage.gameObject);
        countdownImage.transform.localScale = Vector3.one;
        noThanksButton.transform.localScale = Vector3.zero;
        cg.blocksRaycasts = cg.interactable = false;
        cg.alpha = 0;
    }
    

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a disabled panel never reacts to ad
    /// events.
    /// </summary>
    public void OnEnable()
    {
        MaxSdkCallbacks.OnRewardedAdFailedToDisplayEvent += OnRewardedVideoFailedToPlayEvent;
        MaxSdkCallbacks.OnRewardedAdReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MaxSdkCallbacks.OnRewardedAdHiddenEvent += OnRewardedVideoClosedEvent;
    }

    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, int error)
    {
        isAdInProgress = false;
    }

    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, MaxSdkBase.Reward reward)
    {
        // This only records the reward. The countdown ends later, when the ad is hidden.
        willContinue = true;
    }

    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("unity-script: I got RewardedVideoAdClosedEvent");
        isAdInProgress = false;

        // If the ad closes without a reward, the countdown resumes from where it paused.
        if (willContinue)
        {
            isCountdownEnded = true;
        }
    }

    /// <summary>
    /// Waits up to three seconds for OnRewardedLoaded to show the ad. If no ad was shown, it stops
    /// listening for loads and takes the skip path.
    /// </summary>
    private IEnumerator WaitToShowAds()
    {
        float timer = 0;
        float timerMax = 3;
        while (timer < timerMax)
        {
            timer += TimeManager.DeltaTime;
            if (didShowAd) break;
            yield return null;
        }

        HideLoadingPopup();

        if (!didShowAd)
        {
            MaxSdkCallbacks.OnRewardedAdLoadedEvent -= OnRewardedLoaded;
            NoThanksButtonPressed();
        }

        yield break;
    }

    /// <summary>
    /// SDKManager is given AdFinished as the callback, and the continue result arrives through it.
    /// </summary>
    public void ContinueButtonPressed()
    {
        SDKManager.Instance.OnADClick(AdFinished);
    }

    private void OnRewardedLoaded(string adUnitId)
    {
        MonoSingleton<AdsManager>.Instance.ShowRewarded();
        MaxSdkCallbacks.OnRewardedAdLoadedEvent -= OnRewardedLoaded;
        didShowAd = true;
    }

    public void NoThanksButtonPressed()
    {
        // If a continue has already been granted, a skip tap doesn't end the countdown. The ad
        // request below is sent either way.
        if (!willContinue)
        {
            isCountdownEnded = true;
        }
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2, "");

    }

    /// <summary>
    /// The loop ends on its next check, with willContinue true.
    /// </summary>
    public void AdFinished()
    {
        SoundManager.PlaySound(AudioTypes.HappySuccess);

        willContinue = true;
        isCountdownEnded = true;
    }
    private void OnDisable()
    {
        RemoveEvents();
    }

    private void ShowLoadingPopup()
    {
        // Only one loading popup can exist at a time.
        if (loadingPopup) return;
        loadingPopup = Instantiate(loadingPopupTemplate);
        MonoSingleton<PopupManager>.Instance.Show(loadingPopup);
    }
    private void HideLoadingPopup()
    {
        if (!loadingPopup) return;

        loadingPopup.Close(0);
        // The reference is cleared so the next ShowLoadingPopup creates a fresh popup.
        loadingPopup = null;
    }
}
