/*
 * Coordinates one round of the game scene. Start resets the round flags, counts the play, decides
 * between the subscription popup and the review wait, and runs an endless rainbow material loop.
 * StartGame begins the race. A crash goes through CompleteEndGame, which opens the end-game panel
 * with or without a continue offer. A multiplayer race ends through EndRace. Both end panels later
 * call EndGame to report missions and add to GameCount. The flags IsStarted, IsFinished,
 * IsGameOver and IsContinueUsed are shared state that these steps set in order, and the Score
 * setter also updates GlobalDifficulty.
 */
using GarnoNo;
using GarnoNo.Popup;
using GarnoNo.Rating;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

/// <summary>
/// serves as the root of our game scene.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    [SerializeField] private LevelChangerUIHandler cameraZoom;
    [SerializeField] private Shake shake;
    [SerializeField] private EndGameScript endGamePanel;
    [SerializeField] private EndRaceScript endRacePanel;
    [SerializeField] private Tutorial tutorial;
    [SerializeField] private ContinuePanel continuePanel;

    [SerializeField] private TextMeshProUGUI resumeCountdownText;
    [SerializeField] private StartMenu startMenu;

    [SerializeField] private PopupVIP vipPopupTemplate;
    [SerializeField] private PopupRating rateUsPopupTemplate;

    [SerializeField] private Material rainbowMaterial;
    [SerializeField] private ConsentBannerHandler consentBanner;

    public GameSettings GameSettings;
    public Currency CurrencyPanel;

    private bool isLoadingNewPage = false;
    public Tutorial Tutorial { get { return tutorial; } }

    private int difficultyScoreCounter = 0;

    private int score = 0;

    private float globalDifficulty;

    private float gameplayTimer;
    private bool isCountingGameplayTime;

    public List<Car> FinalRaceResults;

    public GameObject VIPButton;

    public bool IsStartAnimationPlaying { get; set; }
    public bool IsStarted { get; set; }
    public bool IsFinished { get; set; }
    public bool IsGameOver { get; set; }
    public bool IsContinueUsed { get; set; }
    public bool IsAnimating { get; set; }

    public int GameCount
    {
        get
        {
            // Kept in PlayerPrefs, so the count persists across sessions and scene reloads.
            return PlayerPrefs.GetInt("GameCountKey", 0);
        }
        set
        {
            PlayerPrefs.SetInt("GameCountKey", value);
        }
    }

    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            // Only the change in score is added to the difficulty counter. InverseLerp then maps a
            // counter of 6 to 65 onto 0 to 1 and clamps it, so 6 or less gives 0, 35.5 gives 0.5,
            // and 65 or more gives 1.
            int difference = value - score;
            score = value;
            difficultyScoreCounter += difference;
            globalDifficulty = Mathf.InverseLerp(6f, 65f, difficultyScoreCounter);
        }
    }

    public float GlobalDifficulty
    {
        get { return globalDifficulty; }
    }

    private void Awake()
    {
    }

    private void Start()
    {
        StartCoroutine(RainbowMaterialRoutine());

        // Play time is counted only while the stored total is still below the target number of
        // seconds.
        isCountingGameplayTime = CarUserDataManager.Instance.GameplayTime < GameSettings.PlayerTargetSeconds;

        IsAnimating = false;
        IsStarted = false;
        IsStartAnimationPlaying = false;
        IsFinished = false;
        IsGameOver = false;
        IsContinueUsed = false;

        CarUserDataManager.Instance.PlayCounter++;

        // The setter subtracts the old score from the counter, and the next line then sets it to
        // exactly 0.
        Score = 0;

        difficultyScoreCounter = 0;

        // Because of the short-circuit, the popup check runs only when consent is given. The
        // review wait count is set only when no subscription popup was opened.
        if (MaxSdkAndroid.HasUserConsent() && !CheckShowVIPPopup())
        {
            ReviewManager.ReviewPopupWaitCount = GameSettings.PlayCountToShowReview;
        }

        gameplayTimer = 0;

        if (GameSettings.IsAdmin)
        {
            CurrencyPanel.SetValuePermanent(100000000);
        }

        // The subscription button is hidden while a subscription is active. Update repeats this
        // every frame, so it changes as soon as a purchase goes through.
        MonoSingleton<GameManager>.Instance.VIPButton.SetActive(!MonoSingleton<PurchaseManager>.Instance.IsSubActive);
    }

    private void Update()
    {
        if (isCountingGameplayTime && IsStarted && !IsFinished)
        {
            gameplayTimer += TimeManager.DeltaTime;
        }

        MonoSingleton<GameManager>.Instance.VIPButton.SetActive(!MonoSingleton<PurchaseManager>.Instance.IsSubActive);
    }

    private IEnumerator RainbowMaterialRoutine()
    {
        float timer = 0;

        while (true)
        {
            float rainbowSpeed = GameSettings.RainbowMaterialChangeSpeed;

            if (rainbowMaterial != null)
            {
                timer += TimeManager.DeltaTime * rainbowSpeed;
                // The hue offset wraps within 0 to 1. With a speed of 0.5, one full colour cycle
                // takes 2 seconds of game time.
                timer = Mathf.Repeat(timer, 1);

                rainbowMaterial.SetVector("_HSVAAdjust", new Vector4(timer, 0, 0, 0));
            }

            yield return null;
        }
    }



    public static void RestartGame()
    {
        // The guard stops repeated taps from starting more than one scene load, because the flag
        // stays set once it is raised.
        if (MonoSingleton<GameManager>.Instance.isLoadingNewPage)
            return;

        // Cars are cleared before the new scene starts loading.
        MonoSingleton<CarFactory>.Instance.ClearCars();

        MonoSingleton<GameManager>.Instance.isLoadingNewPage = true;

        if (CarUserDataManager.Instance.IsNewUser)
            CarUserDataManager.Instance.InitialGameCount++;

        CarLoadingManager.Instance.LoadScene("GameScene");
    }

    public void StartGame()
    {
        AdsManager.Instance.StartNewGameplayTimer();

        RacingManager.Instance.StartRace();

        CarFactory.Instance.OnGameStart();
        consentBanner.OnGameStart();

        IsStarted = true;
        IsStartAnimationPlaying = false;
    }

    //Animates the camera to the given orthographic size
    private void AnimateCameraToSize(float size)
    {
        iTween.ValueTo(gameObject, new Hashtable {
            {"name", "RopeSizeAnimation"},
            { "from", Camera.main.orthographicSize },
            { "to", size },
            { "time", .3f },
            { "easetype", iTween.EaseType.easeOutSine },
            { "onUpdate", "OnCameraSizeUpdate" },
            { "oncomplete", "OnCameraSizeComplete" }});
    }

    private void OnCameraSizeUpdate(float size)
    {
        Camera.main.orthographicSize = size;
    }

    private void OnCameraSizeComplete()
    {
        // Marks the round as started only when the camera tween finishes.
        IsStarted = true;
        IsAnimating = false;
    }

    public void IncreaseCurrency()
    {
        IncreaseCurrency(1);
    }

    public void IncreaseCurrency(int amount)
    {
        // Currency is a double but is truncated to int before the amount is added.
        CurrencyPanel.SetValuePermanent((int)CarUserDataManager.Instance.Currency + amount);
    }

    public double GetCurrency()
    {
        return CarUserDataManager.Instance.Currency;
    }

    public bool CanAfford(int price)
    {
        return GetCurrency() >= price;
    }

    public bool SpendCurrency(int amount)
    {
        // When the balance is too low, nothing changes and false is returned. For example, a
        // balance of 50 with a price of 80 returns false.
        if (CanAfford(amount))
        {
            CurrencyPanel.SetValuePermanent((int)CarUserDataManager.Instance.Currency - amount);
            return true;
        }

        return false;
    }

    public void ResumeGame()
    {
        // The player is put back on the first straight road after the last road it entered, rather
        // than on the road where it crashed.
        RacingManager.Instance.PlayerCar.ReviveCar(RacingManager.Instance.GetNextStraightRoad(RacingManager.Instance.PlayerCar.LastEnteredRoad));

        StartCoroutine(ResumeCountdown());

        cameraZoom.AnimateToZoom(8.5f);
    }

    private IEnumerator ResumeCountdown()
    {
        resumeCountdownText.enabled = true;
        resumeCountdownText.text = "3";
        yield return new WaitForSeconds(1);
        resumeCountdownText.text = "2";
        yield return new WaitForSeconds(1);
        resumeCountdownText.text = "1";
        yield return new WaitForSeconds(1);
        resumeCountdownText.enabled = false;

        // IsDeath is cleared only after the 3-second countdown. WaitForSeconds uses scaled time,
        // so the countdown stretches if the time scale is lowered.
        RacingManager.Instance.PlayerCar.IsDeath = false;
    }

    public void CompleteEndGame(bool isNewHighscore)
    {
        AdsManager.Instance.HandleEndGameplay();

        IsFinished = true;

        cameraZoom.AnimateToZoom(10);
        shake.shakeDuration = 0.2f;

        RacingManager.Instance.PerfectFail(RacingManager.Instance.PlayerCar);

        // The continue is offered at most once per round, only at or above the minimum score, and
        // never in multiplayer.
        if (IsContinueUsed || Score < GameSettings.MinimumScoreForContinue || RacingManager.Instance.IsMultiplayer)
        {
            endGamePanel.gameObject.SetActive(true);
            StartCoroutine(endGamePanel.ShowEndRoutine(score, (int)CarUserDataManager.Instance.HighScore, isNewHighscore, false));
        }
        else
        {
            // IsContinueUsed is set before the panel opens, so a second crash in the same round
            // goes straight to the plain end screen.
            IsContinueUsed = true;

            endGamePanel.gameObject.SetActive(true);
            StartCoroutine(endGamePanel.ShowEndRoutine(score, (int)CarUserDataManager.Instance.HighScore, isNewHighscore, true));
        }

        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 1, "");
    }

    public void EndRace(bool isCompleted)
    {
        if (isCompleted)
        {
            // The rank passed is CurrentRank + 1, so a CurrentRank of 0 reports 1.
            MissionsManager.Instance.EventReport(MissionsType.MultiplayerCompleteRace, RacingManager.Instance.PlayerCar.CurrentRank + 1);
        }

        AdsManager.Instance.HandleEndGameplay();

        IsFinished = true;

        cameraZoom.AnimateToZoom(10);

        // The camera shakes only when the race fails.
        if (!isCompleted)
            shake.shakeDuration = 0.2f;

        // The ranking is copied into a list before OnRaceFinish runs, so the results are kept as
        // they were at the finish.
        FinalRaceResults = CarFactory.Instance.GetCurrentRanking().ToList();

        CarFactory.Instance.OnRaceFinish();

        CurrencyPanel.gameObject.SetActive(true);

        endRacePanel.ShowEndRace(isCompleted);

        consentBanner.OnGameEnd();
    }

    public void EndGame()
    {
        // The no-perfects mission receives the score only when the round had no perfect success.
        if (!RacingManager.Instance.AnyPerfectSuccess)
        {
            MissionsManager.Instance.EventReport(MissionsType.ReachScoreWOPerfects, score);
        }

        // Completion is checked after every report for this round has been made.
        MissionsManager.Instance.CheckMissionCompleted();

        GameCount++;

        IsGameOver = true;
        consentBanner.OnGameEnd();
    }

    private bool CheckShowVIPPopup()
    {
        if (MonoSingleton<PurchaseManager>.Instance.IsSubActive)
            return false;

        bool show = false;
        if (CarUserDataManager.Instance.WillShowVIPPopup)
        {
            if (CarUserDataManager.Instance.IsNewUser)
            {
                // The counter is post-incremented, so a new user sees the popup from the sixth
                // check on: the values 0 to 4 do not pass and 5 does.
                if (CarUserDataManager.Instance.ShowVIPPopupGameCounter++ > 4)
                {
                    show = true;
                }
            }
            else
            {
                // A returning user sees the popup from the second check on.
                if (CarUserDataManager.Instance.ShowVIPPopupGameCounter++ > 0)
                {
                    show = true;
                }
            }
        }
        else if (CarUserDataManager.Instance.WillShowRoutineVIPPopup)
        {
            if (CarUserDataManager.Instance.ShowVIPPopupGameCounter++ > 4)
            {
                show = true;
            }
        }

        if (show)
        {
            // When the popup closes, the market flag is set only if a subscription became active.
            OpenVIPPurchaseMenu(popup => { if (MonoSingleton<PurchaseManager>.Instance.IsSubActive) CarUserDataManager.Instance.WillShowVIPMarket = true; });
        }

        return show;
    }

    public void OpenVIPPurchaseMenu(UnityAction<PopupBase> onClose = null)
    {
        PopupVIP popup = Instantiate(vipPopupTemplate);

        // The close handler is attached before the popup is shown, so it cannot miss the close
        // event.
        if (onClose != null)
            popup.OnClose += onClose;

        MonoSingleton<PopupManager>.Instance.Show(popup, 0, false);
        // Init runs after PopupManager.Show has been called with the popup.
        popup.Init();
    }
}
