/*
 * Runs the market popup's limited ruby bonus. A count of awards and the start time of the current
 * window are kept in PlayerPrefs. The count resets once the window set in GameSettings has passed,
 * and the bonus button hides after ten awards. Init refreshes the UI, applies the reset and
 * subscribes to reward collection. CloseButtonPressed unsubscribes before closing and requesting
 * an ad.
 */
using System;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupMarket : PopupBase
{
  #region Fields

  private static readonly string TimestampKey = "Timestamp";
  private static readonly string TimesAwardedKey = "TimesAwarded";

  [SerializeField]
  private MarketHandler marketHandler;

  [SerializeField]
  private RubyBonusButton rubyBonusButton;

  #endregion

  #region Properties

  private bool isTimestampLoaded;
  private DateTime _timestamp;
  private bool isTimesAwardedLoaded;
  private int _timesAwarded;

  private DateTime timestamp {
    get {
      if (!isTimestampLoaded)
      {
        // Stored as a file-time string; with no saved key it defaults to now, so the first open
        // begins a fresh window.
        var fileTime = Convert.ToInt64(PlayerPrefs.GetString(TimestampKey, DateTime.UtcNow.ToFileTimeUtc().ToString()));
        isTimestampLoaded = true;
        _timestamp = DateTime.FromFileTimeUtc(fileTime);
      }
      return _timestamp;
    }
    set {
      PlayerPrefs.SetString(TimestampKey, value.ToFileTimeUtc().ToString());
      _timestamp = value;
    }
  }

  private int timesAwarded {
    get {
      // Read from PlayerPrefs once and then served from the field; the setter writes through
      // immediately.
      if (!isTimesAwardedLoaded)
      {
        isTimesAwardedLoaded = true;
        _timesAwarded = PlayerPrefs.GetInt(TimesAwardedKey, 0);
      }
      return _timesAwarded;
    }
    set {
      _timesAwarded = value;
      PlayerPrefs.SetInt(TimesAwardedKey, value);
    }
  }


  #endregion

  #region Unity

  public override void OnPreInit()
  {
    base.OnPreInit();
    ShowBackground = false;
  }

  #endregion



  #region Public

  public void Init()
  {
    SoundManager.PlaySound(AudioTypes.Popup);
    marketHandler.InitializeUI();
    HandleTimesAwarded();
    HandleRubyBonusButton();
    rubyBonusButton.OnRewardCollected += OnRubyCollected;
    rubyBonusButton.OnRewardCollected += marketHandler.UpdateUI;
  }

  #endregion

  #region Private

  private void HandleRubyBonusButton()
  {
    // After the tenth award the button stays hidden until the window resets.
    if (timesAwarded >= 10)
      rubyBonusButton.gameObject.SetActive(false);
    else
      rubyBonusButton.gameObject.SetActive(true);
  }
  #region Timestamp and Ruby bonus button

  private void HandleTimesAwarded()
  {
    // With a window of 86400 seconds, a timestamp 90000 seconds old passes the check and zeroes
    // the count.
    if ((long)DateTime.UtcNow.Subtract(timestamp).TotalSeconds >= MonoSingleton<GameManager>.Instance.GameSettings.MarketRewardButtonResetSeconds)
    {
      // Too much time has passed
      timestamp = DateTime.UtcNow;
      timesAwarded = 0;
    }
  }

  private void OnRubyCollected()
  {
    // The window starts at the first award after a reset, not when the popup opens.
    if (timesAwarded == 0)
      timestamp = DateTime.UtcNow;
    timesAwarded++;
    HandleRubyBonusButton();
  }

  #endregion

  public void CloseButtonPressed()
  {
    // Removes the handlers Init added, so reopening does not register them twice.
    rubyBonusButton.OnRewardCollected -= OnRubyCollected;
    rubyBonusButton.OnRewardCollected -= marketHandler.UpdateUI;
    Close();
    SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2);
  }

  #endregion
}
