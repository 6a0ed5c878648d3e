/*
 * The player's saved data, each value kept in PlayerPrefs: gems, best score, play and game
 * counters, the VIP popup flags and counter, the tutorial and multiplayer flags, the multiplayer
 * rank, the selected car and the play time. carDetails lists every car of the market (each keeps
 * its own unlock state). The object lives for the whole run of the app (DontDestroyOnLoad); a copy
 * made by a later scene load removes itself. IsNewUser is true during the first run of the app on
 * this device, i.e. when no save existed as the object woke up.
 */
using System.Globalization;
using System.Linq;
using GarnoNo;
using UnityEngine;

public class CarUserDataManager : MonoSingleton<CarUserDataManager>
{
    private static readonly string InstalledKey = "UserInstalled";
    private static readonly string CurrencyKey = "Currency";
    private static readonly string HighScoreKey = "HighScore";
    private static readonly string PlayCounterKey = "PlayCounter";
    private static readonly string InitialGameCountKey = "InitialGameCount";
    private static readonly string ShowVIPPopupGameCounterKey = "ShowVIPPopupGameCounter";
    private static readonly string WillShowVIPPopupKey = "WillShowVIPPopup";
    private static readonly string WillShowRoutineVIPPopupKey = "WillShowRoutineVIPPopup";
    private static readonly string WillShowVIPMarketKey = "WillShowVIPMarket";
    private static readonly string IsTutorialShownKey = "IsTutorialShown";
    private static readonly string IsMultiplayerUnlockedKey = "IsMultiplierUnlocked";
    private static readonly string CurrentRankKey = "CurrentRank";
    private static readonly string SelectedCarIdKey = "SelectedCarId";
    private static readonly string GameplayTimeKey = "GameplayTime";

    public ReorderableList<CarSetup> carDetails = new ReorderableList<CarSetup>();

    /// <summary>
    /// The best score before any game is played; the best-score label shows only above it.
    /// </summary>
    public double DefaultHighscore = 0;

    public bool IsNewUser { get; private set; }

    private void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        IsNewUser = !PlayerPrefs.HasKey(InstalledKey);
        PlayerPrefs.SetInt(InstalledKey, 1);
    }

    /// <summary>
    /// Kept as a string because PlayerPrefs has no double type.
    /// </summary>
    public double Currency
    {
        get { return double.Parse(PlayerPrefs.GetString(CurrencyKey, "0"), CultureInfo.InvariantCulture); }
        set { PlayerPrefs.SetString(CurrencyKey, value.ToString(CultureInfo.InvariantCulture)); }
    }

    public double HighScore
    {
        get { return PlayerPrefs.GetInt(HighScoreKey, (int)DefaultHighscore); }
        private set { PlayerPrefs.SetInt(HighScoreKey, (int)value); }
    }

    /// <summary>
    /// Saves the score as the best one when it beats it, and says whether it did.
    /// </summary>
    public bool AddNewScore(int score)
    {
        if (score <= HighScore)
            return false;

        HighScore = score;
        return true;
    }

    public int PlayCounter
    {
        get { return PlayerPrefs.GetInt(PlayCounterKey, 0); }
        set { PlayerPrefs.SetInt(PlayCounterKey, value); }
    }

    public int InitialGameCount
    {
        get { return PlayerPrefs.GetInt(InitialGameCountKey, 0); }
        set { PlayerPrefs.SetInt(InitialGameCountKey, value); }
    }

    public int ShowVIPPopupGameCounter
    {
        get { return PlayerPrefs.GetInt(ShowVIPPopupGameCounterKey, 0); }
        set { PlayerPrefs.SetInt(ShowVIPPopupGameCounterKey, value); }
    }

    public bool WillShowVIPPopup
    {
        get { return PlayerPrefs.GetInt(WillShowVIPPopupKey, 1) == 1; }
        set { PlayerPrefs.SetInt(WillShowVIPPopupKey, value ? 1 : 0); }
    }

    public bool WillShowRoutineVIPPopup
    {
        get { return PlayerPrefs.GetInt(WillShowRoutineVIPPopupKey, 1) == 1; }
        set { PlayerPrefs.SetInt(WillShowRoutineVIPPopupKey, value ? 1 : 0); }
    }

    public bool WillShowVIPMarket
    {
        get { return PlayerPrefs.GetInt(WillShowVIPMarketKey, 0) == 1; }
        set { PlayerPrefs.SetInt(WillShowVIPMarketKey, value ? 1 : 0); }
    }

    public bool IsTutorialShown
    {
        get { return PlayerPrefs.GetInt(IsTutorialShownKey, 0) == 1; }
        set { PlayerPrefs.SetInt(IsTutorialShownKey, value ? 1 : 0); }
    }

    public bool IsMultiplayerUnlocked
    {
        get { return PlayerPrefs.GetInt(IsMultiplayerUnlockedKey, 0) == 1; }
        set { PlayerPrefs.SetInt(IsMultiplayerUnlockedKey, value ? 1 : 0); }
    }

    /// <summary>
    /// The player's multiplayer rank; a higher rank makes the AI cars faster.
    /// </summary>
    public int CurrentRank
    {
        get { return PlayerPrefs.GetInt(CurrentRankKey, 0); }
        set { PlayerPrefs.SetInt(CurrentRankKey, value); }
    }

    /// <summary>
    /// With nothing saved, the first car that is unlocked from the start.
    /// </summary>
    public int SelectedCarId
    {
        get { return PlayerPrefs.GetInt(SelectedCarIdKey, carDetails.List.First(o => o.UnlockType == CarUnlockType.Default).Id); }
        set { PlayerPrefs.SetInt(SelectedCarIdKey, value); }
    }

    /// <summary>
    /// Seconds played in total, as saved under GameplayTime; 0 when nothing is saved.
    /// </summary>
    public float GameplayTime => PlayerPrefs.GetFloat(GameplayTimeKey, 0);
}
