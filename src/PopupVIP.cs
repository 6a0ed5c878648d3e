/*
 * Shows the VIP offer popup with a watched-videos-out-of-ten label, refreshed on start, on
 * PurchaseManager events and when the static onChange flag is raised. Init plays a sound,
 * subscribes to purchase completion and initialization, and clears the pending VIP popup flags;
 * OnDisable unsubscribes. A completed purchase closes this popup and, if the subscription is
 * active, opens the completion popup and hides the VIP button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GarnoNo.Popup;
using GarnoNo;

public class PopupVIP : PopupBase
{
  /// <summary>
  /// Any code can raise this flag; Update consumes it to refresh the label once.
  /// </summary>
  public static bool onChange = false;

  #region Fields

  [SerializeField]
  private Text buttonPriceText;

  [SerializeField]
  private TextMeshProUGUI termsText;

  [SerializeField]
  private PopupVIPComplete popupVIPCompleteTemplate;

  #endregion

  #region Unity

  private void Start()
  {
    UpdateTexts();
  }

  // Update is called once per frame
  void Update()
  {
    if (onChange)
    {
      // Lowering the flag first keeps the refresh to one per raise.
      onChange = !onChange;
      UpdateTexts();
    }
  }

  public override void OnPreInit()
  {
    base.OnPreInit();
    ShowBackground = false;
  }

  #endregion

  private void UpdateTexts()
  {
    // A count of 3 shows "3 / 10".
    buttonPriceText.text = string.Concat(MonoSingleton<PurchaseManager>.Instance.curVideoTimes,
      " / 10");
  }

  #region Public

  public void Init()
  {
    SoundManager.PlaySound(AudioTypes.Popup);
    MonoSingleton<PurchaseManager>.Instance.OnPurchaseCompleted += OnPurchaseCompleted;
    MonoSingleton<PurchaseManager>.Instance.OnPurchaseInitialized += OnPurchaseInit;
    CarUserDataManager.Instance.WillShowVIPPopup = false;
    CarUserDataManager.Instance.WillShowRoutineVIPPopup = false;
  }

  private void OnPurchaseInit()
  {
    UpdateTexts();
  }

  private void OnPurchaseCompleted(string id)
  {
    UpdateTexts();
    Close();
    // show VIP congrats pop-up
    if (MonoSingleton<PurchaseManager>.Instance.IsSubActive)
    {
      var popup = Instantiate(popupVIPCompleteTemplate);
      // Registered with the manager before Init so the completion popup's coroutine runs on a
      // known popup.
      MonoSingleton<PopupManager>.Instance.Show(popup, openImmediately: false);
      popup.Init();
      MonoSingleton<GameManager>.Instance.VIPButton.SetActive(false);
    }
  }

  public void OnPurchaseButtonTap()
  {
    MonoSingleton<PurchaseManager>.Instance.PurchaseVIP();
    UpdateTexts();
  }

  public void CloseButtonPressed()
  {
    Close();
  }

  public override void Close(float delay = 0)
  {
    base.Close(delay);
  }


  private void OnDisable()
  {
    // A destroyed PurchaseManager tests false, so unsubscribing is skipped during teardown.
    if (!MonoSingleton<PurchaseManager>.Instance) return;
    MonoSingleton<PurchaseManager>.Instance.OnPurchaseCompleted -= OnPurchaseCompleted;
    MonoSingleton<PurchaseManager>.Instance.OnPurchaseInitialized -= OnPurchaseInit;
  }

  #endregion
}
