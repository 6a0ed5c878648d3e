/*
 * Shows the race-completed or race-failed panel after a race. Awake hides both panels and leaves
 * the canvas transparent and not clickable. ShowEndRace fades the canvas in over 0.2 s of game
 * time, then calls GameManager.EndGame and tries an interstitial before either panel appears.
 */
using GarnoNo;
using System.Collections;
using UnityEngine;

/// <summary>
/// Race completed and race failed screens.
/// </summary>
public class EndRaceScript : RGMonoBehaviour
{
    [SerializeField] private RaceFailedPanelHandler raceFailedPanel;
    [SerializeField] private RaceCompletedPanelHandler raceCompletedPanel;

    private CanvasGroup _cg;
    private CanvasGroup cg
    {
        get
        {
            if (_cg == null)
                _cg = GetComponent<CanvasGroup>();
            return _cg;
        }
    }

    private void Awake()
    {
        raceFailedPanel.gameObject.SetActive(false);
        raceCompletedPanel.gameObject.SetActive(false);

        cg.alpha = 0;
        cg.interactable = cg.blocksRaycasts = false;
    }

    public void ShowEndRace(bool isCompleted)
    {
        StartCoroutine(EndRaceRoutine(isCompleted));
    }

    private IEnumerator EndRaceRoutine(bool isCompleted)
    {
        // Input is enabled before the fade starts, so taps are caught while the canvas is still
        // fading in.
        cg.blocksRaycasts = cg.interactable = true;

        float timer = 0;
        float animTime = 0.2f;

        while (timer < animTime)
        {
            // The fade uses TimeManager.DeltaTime, so its speed follows the game's own time scale.
            timer += TimeManager.DeltaTime;

            float alpha = timer / animTime;

            cg.alpha = alpha;
            yield return null;
        }
        // The last frame can push timer / animTime above 1, so the alpha is pinned to exactly 1.
        cg.alpha = 1;

        GameManager.Instance.EndGame();
        AdsManager.Instance.TryShowInterstitial();

        if (isCompleted)
        {
            raceCompletedPanel.Appear();
        }
        else
        {
            raceFailedPanel.Appear();
        }
    }
}
