/*
 * Keeps the five-day reward calendar's progress in PlayerPrefs: the number of days claimed, the
 * number of cars unlocked, and the UTC time of the last claim. Start decides whether to open the
 * popup. ShowDailyRewards creates the popup, takes its buttons and sets their states through the
 * HandleDay method that matches ClaimedDay. DailyRewardButtonPressed, called from the popup, pays
 * the next day and saves the new progress. A day becomes Ready once DailyRewardsTimerSeconds have
 * passed since the saved timestamp.
 */
using GarnoNo;
using GarnoNo.Popup;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardsManager : MonoSingleton<DailyRewardsManager>
{
    private static readonly string TimestampKey = "DailyRewardTimestamp";
    private static readonly string ClaimedDayKey = "ClaimedDay";
    private static readonly string ClaimedCarsKey = "ClaimedCars";

    private bool isTimestampLoaded;
    private DateTime timestamp;
    public DateTime Timestamp
    {
        get
        {
            if (!isTimestampLoaded)
            {
                // With no saved value, the default is the current time, so a fresh install reads
                // as zero elapsed seconds. The time is stored as a file-time string because
                // PlayerPrefs has no 64-bit integer type.
                long data = Convert.ToInt64(PlayerPrefs.GetString(TimestampKey, DateTime.UtcNow.ToFileTimeUtc().ToString()));
                isTimestampLoaded = true;
                timestamp = DateTime.FromFileTimeUtc(data);
            }
            return timestamp;
        }
        set
        {
            // The setter writes to PlayerPrefs at once, so the claim time persists even if the
            // game closes immediately.
            PlayerPrefs.SetString(TimestampKey, value.ToFileTimeUtc().ToString());
            timestamp = value;
        }
    }

    private bool isClaimedDayLoaded;
    private int claimedDay;
    /// <summary>
    /// Ranges from 0 to 4 and counts the days claimed in the current cycle. The day-five claim sets
    /// it back to 0.
    /// </summary>
    private int ClaimedDay
    {
        get
        {
            if (!isClaimedDayLoaded)
            {
                claimedDay = PlayerPrefs.GetInt(ClaimedDayKey, 0);
            }
            return claimedDay;
        }
        set
        {
            claimedDay = value;
            PlayerPrefs.SetInt(ClaimedDayKey, value);
        }
    }

    private bool isClaimedCarsLoaded;
    private int claimedCars;
    /// <summary>
    /// Counts the cars unlocked so far. Each day-five claim raises it by one until it reaches 4;
    /// after that, day five pays gems instead.
    /// </summary>
    public int ClaimedCars
    {
        get
        {
            if (!isClaimedCarsLoaded)
            {
                claimedCars = PlayerPrefs.GetInt(ClaimedCarsKey, 0);
            }
            return claimedCars;
        }
        set
        {
            claimedCars = value;
            PlayerPrefs.SetInt(ClaimedCarsKey, value);
        }
    }


    /// <summary>
    /// Gem amounts for days one to five, indexed by day minus one. There must be at least five
    /// entries, because every HandleDay method reads all five.
    /// </summary>
    [SerializeField]
    private List<int> DailyRewards;

    /// <summary>
    /// Number of seconds that must pass after a claim before the next day can be claimed.
    /// </summary>
    [SerializeField]
    private ulong DailyRewardsTimerSeconds;

    public List<Sprite> DailyCarImages;

    [SerializeField]
    private DailyRewardsPopup popupTemplate;

    /// <summary>
    /// The popup's tiles in day order. Only ShowDailyRewards fills this list, so a claim needs the
    /// popup to have been shown first.
    /// </summary>
    private List<DailyRewardButton> buttons;

    public bool IsTesting = false;
    public bool IsDailyRewardOverride = false;

    private void Awake()
    {
    }

    void Start()
    {
        // This block runs only on the third game or on the initial load. Inside it, returning
        // users and third-game players see the popup when nothing has been claimed yet or when the
        // wait has passed. IsInitialLoad is cleared whenever this block runs.
        if ((CarUserDataManager.Instance.InitialGameCount == 3 || CarLoadingManager.Instance.IsInitialLoad))
        {
            if (!CarUserDataManager.Instance.IsNewUser || CarUserDataManager.Instance.InitialGameCount == 3)
            {
                if ((ClaimedDay == 0 && ClaimedCars == 0) || elapsedSeconds >= this.DailyRewardsTimerSeconds)
                    ShowDailyRewards();
            }

            CarLoadingManager.Instance.IsInitialLoad = false;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DailyRewardButtonPressed(int mul = 1)
    {
        // day is the day being claimed, one past those already claimed. buttons[ClaimedDay] is
        // that same day's tile and supplies the starting point for the gem flight.
        int day = ClaimedDay + 1;
        int amount = 0;

        Transform rubyStartPos = buttons[ClaimedDay].RubyPos;

        switch (day)
        {
            case 1:
                amount = DailyRewards[0];
                ClaimedDay = 1;
                break;
            case 2:
                amount = DailyRewards[1];
                ClaimedDay = 2;
                break;
            case 3:
                amount = DailyRewards[2];
                ClaimedDay = 3;
                break;
            case 4:
                amount = DailyRewards[3];
                ClaimedDay = 4;
                break;
            // Day five closes the cycle. While fewer than four cars are claimed, it unlocks a car
            // and leaves amount at 0; after that it pays DailyRewards[4]. In both cases ClaimedDay
            // returns to 0.
            case 5:
                if(ClaimedCars < 4)
                {
                    ClaimedCars += 1;
                }
                else
                {
                    amount = DailyRewards[4];
                }
                ClaimedDay = 0;
                break;
        }
        // The timestamp is reset on every claim, so the next day waits the full
        // DailyRewardsTimerSeconds from now.
        SetTimestamp();
        // For example, 100 gems with an active subscription and mul 2 pays 400.
        amount = amount * ((PurchaseManager.Instance.IsSubActive) ? 2 : 1);
        amount = amount * mul;

        // A car-only claim has amount 0, so it skips the gem animation.
        if(amount>0 && GameManager.Instance.CurrencyPanel != null)
        {
            GameManager.Instance.CurrencyPanel.AddValueWithAnimation(rubyStartPos, amount, false);
        }
        

    }

    public void SetTimestamp()
    {
        Timestamp = DateTime.UtcNow;
    }

    public void ShowDailyRewards()
    {
        var popup = Instantiate(popupTemplate);
        MonoSingleton<PopupManager>.Instance.Show(popup);
        // The popup receives ClaimedDay before any claim and keeps it to decide whether to show
        // the car screen.
        popup.Initialize(ClaimedDay);
        buttons = popup.GetButtons();
        HandleButtons();
    }

    private void HandleButtons()
    {


        switch (ClaimedDay)
        {
            case 0:
                HandleDay1();
                break;
            case 1:
                HandleDay2();
                break;
            case 2:
                HandleDay3();
                break;
            case 3:
                HandleDay4();
                break;
            case 4:
                HandleDay5();
                break;
        }
    }

    private ulong elapsedSeconds
    {
        get
        {
            double elapsedSeconds = DateTime.UtcNow.Subtract(this.Timestamp).TotalSeconds;
            // A saved time later than now gives zero, and the cast drops fractions. For example,
            // 90.7 s becomes 90.
            return elapsedSeconds <= 0 ? (ulong)0 : (ulong)elapsedSeconds;
        }
    }

    private void HandleDay1()
    {
        var btn1 = buttons[0];
        var btn2 = buttons[1];
        var btn3 = buttons[2];
        var btn4 = buttons[3];
        var btn5 = buttons[4];


        // When ClaimedCars is 0 (no car unlocked yet), day one is Ready without waiting, which
        // matches the first-claim check in Start. Otherwise it waits for the timer like the other
        // days.
        if (ClaimedCars == 0)
        {
            btn1.Initialize(DailyRewards[0], DailyRewardState.Ready);
        }
        else
        { 
            if (this.elapsedSeconds >= this.DailyRewardsTimerSeconds)
            {
                btn1.Initialize(DailyRewards[0], DailyRewardState.Ready);
            }
            else
            {
                btn1.Initialize(DailyRewards[0], DailyRewardState.Waiting);
            }
        }

            btn2.Initialize(DailyRewards[1], DailyRewardState.Waiting);
        btn3.Initialize(DailyRewards[2], DailyRewardState.Waiting);
        btn4.Initialize(DailyRewards[3], DailyRewardState.Waiting);
        // Only the fifth tile receives ClaimedCars, so only that tile can show a car.
        btn5.Initialize(DailyRewards[4], DailyRewardState.Waiting, ClaimedCars);
    }

    private void HandleDay2()
    {
        var btn1 = buttons[0];
        var btn2 = buttons[1];
        var btn3 = buttons[2];
        var btn4 = buttons[3];
        var btn5 = buttons[4];

        btn1.Initialize(DailyRewards[0], DailyRewardState.Claimed);

        // Earlier days are Claimed, the current day is Ready or Waiting depending on the timer,
        // and later days are Waiting. HandleDay3 to HandleDay5 follow the same pattern shifted by
        // one day.
        if (this.elapsedSeconds >= this.DailyRewardsTimerSeconds)
        {
            btn2.Initialize(DailyRewards[1], DailyRewardState.Ready);
        }
        else
        {
            btn2.Initialize(DailyRewards[1], DailyRewardState.Waiting);
        }

        btn3.Initialize(DailyRewards[2], DailyRewardState.Waiting);
        btn4.Initialize(DailyRewards[3], DailyRewardState.Waiting);
        btn5.Initialize(DailyRewards[4], DailyRewardState.Waiting, ClaimedCars);

    }

    private void HandleDay3()
    {
        var btn1 = buttons[0];
        var btn2 = buttons[1];
        var btn3 = buttons[2];
        var btn4 = buttons[3];
        var btn5 = buttons[4];

        btn1.Initialize(DailyRewards[0], DailyRewardState.Claimed);
        btn2.Initialize(DailyRewards[1], DailyRewardState.Claimed);

        if (this.elapsedSeconds >= this.DailyRewardsTimerSeconds)
        {
            btn3.Initialize(DailyRewards[2], DailyRewardState.Ready);
        }
        else
        {
            btn3.Initialize(DailyRewards[2], DailyRewardState.Waiting);
        }

        btn4.Initialize(DailyRewards[3], DailyRewardState.Waiting);
        btn5.Initialize(DailyRewards[4], DailyRewardState.Waiting, ClaimedCars);
    }

    private void HandleDay4()
    {
        var btn1 = buttons[0];
        var btn2 = buttons[1];
        var btn3 = buttons[2];
        var btn4 = buttons[3];
        var btn5 = buttons[4];

        btn1.Initialize(DailyRewards[0], DailyRewardState.Claimed);
        btn2.Initialize(DailyRewards[1], DailyRewardState.Claimed);
        btn3.Initialize(DailyRewards[2], DailyRewardState.Claimed);

        if (this.elapsedSeconds >= this.DailyRewardsTimerSeconds)
        {
            btn4.Initialize(DailyRewards[3], DailyRewardState.Ready);
        }
        else
        {
            btn4.Initialize(DailyRewards[3], DailyRewardState.Waiting);
        }

        btn5.Initialize(DailyRewards[4], DailyRewardState.Waiting, ClaimedCars);
    }

    private void HandleDay5()
    {
        var btn1 = buttons[0];
        var btn2 = buttons[1];
        var btn3 = buttons[2];
        var btn4 = buttons[3];
        var btn5 = buttons[4];

        btn1.Initialize(DailyRewards[0], DailyRewardState.Claimed);
        btn2.Initialize(DailyRewards[1], DailyRewardState.Claimed);
        btn3.Initialize(DailyRewards[2], DailyRewardState.Claimed);
        btn4.Initialize(DailyRewards[3], DailyRewardState.Claimed);

        if (this.elapsedSeconds >= this.DailyRewardsTimerSeconds)
        {
            btn5.Initialize(DailyRewards[4], DailyRewardState.Ready, ClaimedCars);
        }
        else
        {
            btn5.Initialize(DailyRewards[4], DailyRewardState.Waiting, ClaimedCars);
        }
    }
}
