/*
 * Runs the animated end-of-game screen as one coroutine. It fades the canvas in and pops in the
 * score, the best score and the buttons one after another. It can offer a continue first: if the
 * player takes it, the round resumes and the end-game steps never run. Otherwise the routine calls
 * GameManager.EndGame, tries an interstitial, and may show the rewarded bonus button before the
 * retry button.
 */
using GarnoNo;
using GarnoNo.Rating;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Handles the end-game UI interactions, includes buttons etc.
/// </summary>
public class EndGameScript : RGMonoBehaviour
{
    [SerializeField] private TextMeshProUGUI currentScoreText;
    [SerializeField] private TextMeshProUGUI bestScoreText;

    [SerializeField] private GameObject bestScoreGroup;

    [SerializeField] private GameObject retryButton;
    [SerializeField] private RubyBonusButton rubyBonusButton;
    [SerializeField] private ContinuePanel continuePanel;

    private CanvasGroup _cg;
    /// <summary>
    /// Looks up the CanvasGroup on first use and caches it, so fades work even before Awake has
    /// run.
    /// </summary>
    private CanvasGroup cg
    {
        get
        {
            if (_cg == null)
                _cg = GetComponent<CanvasGroup>();
            return _cg;
        }
    }

    private bool willShowVideoReward
    {
        get
        {
            // The bonus button needs both enough plays since its last showing and a rewarded ad
            // ready to play.
            return CarUserDataManager.Instance.PlayCounter >= GameManager.Instance.GameSettings.BonusRubyButtonShowPlayAmount
                && AdsManager.Instance.CanShowRewarded();
        }
    }

    public IEnumerator ShowEndRoutine(int score, int bestScore, bool isBest, bool withContinue = false)
    {
        rubyBonusButton.gameObject.SetActive(false);

        currentScoreText.text = score.ToString();
        bestScoreText.text = bestScore.ToString();

        cg.blocksRaycasts = true;
        cg.interactable = true;

        iTween.ValueTo(gameObject,
            iTween.Hash(
                "from", 0f,
                "to", 1f,
                "time", 0.2f,
                "onupdate", "OnFadeUpdate",
                "easetype", iTween.EaseType.linear)
           );

        // Every animated element starts at zero scale so that the later ScaleTo calls grow each
        // one from nothing.
        currentScoreText.transform.localScale = rubyBonusButton.transform.localScale = bestScoreGroup.transform.localScale = retryButton.transform.localScale = Vector3.zero;

        rubyBonusButton.OnRewardCollected = OnRewardCollected;

        // Waits for the 0.2 s fade-in before the pops start.
        yield return new WaitForSeconds(0.2f);

        // Each element's pop starts 0.1 s after the one before. With the best score shown and the
        // bonus button offered, the delays are 0, 0.1, 0.2 and 0.3.
        float delayStep = 0.1f;
        float delay = 0;

        iTween.ScaleTo(currentScoreText.gameObject,
            iTween.Hash(
                "scale", Vector3.one,
                "time", 0.25f,
                "delay", delay,
                "easetype", iTween.EaseType.easeOutBack)
            );

        delay += delayStep;

        // The best score group appears only when the stored high score is above the default value.
        if (CarUserDataManager.Instance.HighScore > CarUserDataManager.Instance.DefaultHighscore)
        {
            iTween.ScaleTo(bestScoreGroup,
                iTween.Hash(
                    "scale", Vector3.one,
                    "time", 0.25f,
                    "delay", delay,
                    "easetype", iTween.EaseType.easeOutBack)
                );

            delay += delayStep;
        }

        if (withContinue)
        {
            continuePanel.gameObject.SetActive(true);
            // The countdown starts after the pops already queued, because it receives the current
            // delay.
            yield return continuePanel.BeginCountdown(delay, delayStep);
            if (continuePanel.willContinue)
            {
                iTween.ValueTo(gameObject,
                  iTween.Hash(
                      "from", 1f,
                      "to", 0f,
                      "time", 0.2f,
                      "onupdate", "OnFadeUpdate",
                      "easetype", iTween.EaseType.linear));
                // Continue path: the game resumes while the canvas fades out. Input and the panels
                // are switched off only after 0.25 s, once the fade has finished.
                GameManager.Instance.ResumeGame();

                yield return new WaitForSeconds(0.25f);
                cg.blocksRaycasts = false;
                cg.interactable = false;
                continuePanel.ResetImages();

                continuePanel.gameObject.SetActive(false);
                gameObject.SetActive(false);

                // Ends here, so EndGame, the interstitial and the remaining buttons are skipped
                // for this crash.
                yield break;
            }
            yield return continuePanel.FadeOut();
            continuePanel.gameObject.SetActive(false);

            // The continue was declined, so its countdown has already used up the stagger time and
            // the remaining buttons appear right away.
            delay = 0;
        }

        GameManager.Instance.EndGame();
        AdsManager.Instance.TryShowInterstitial();

        if (willShowVideoReward)
        {
            rubyBonusButton.gameObject.SetActive(true);
            iTween.ScaleTo(rubyBonusButton.gameObject,
                iTween.Hash(
                    "scale", Vector3.one * 1.2f,
                    "time", 0.25f,
                    "delay", delay,
                    "easetype", iTween.EaseType.easeOutBack)
                );
            delay += delayStep;

            // Resets the play counter once the button is offered, so it shows again only after the
            // required number of further plays.
            CarUserDataManager.Instance.PlayCounter = 0;
        }

        iTween.ScaleTo(retryButton,
            iTween.Hash(
                "scale", Vector3.one,
                "time", 0.25f,
                "delay", delay,
                "easetype", iTween.EaseType.easeOutBack)
            );
        delay += delayStep;
    }

    private void OnFadeUpdate(float val)
    {
        cg.alpha = val;
    }

    public void RetryButtonPressed()
    {
        // Starts the scene reload first, then sends the ad request with 2; the crash path in
        // GameManager sends 1.
        GameManager.RestartGame();
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2, "");
    }

    private void OnRewardCollected()
    {
        // Resets the counter on collection too, and scales the button away so it cannot be pressed
        // twice.
        CarUserDataManager.Instance.PlayCounter = 0;
        rubyBonusButton.RubyBonusScaleOut();
    }
}
