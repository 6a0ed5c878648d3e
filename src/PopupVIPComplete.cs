/*
 * Congratulation popup shown after VIP activation. Init starts a coroutine that waits the given
 * delay and then plays the activation sound; the close button just closes the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GarnoNo.Popup;
using TMPro;

public class PopupVIPComplete : PopupBase
{
  #region Fields

  [SerializeField]
  private Image vipTextAnimated;

  [SerializeField]
  private ParticleSystem fireworks;

  [SerializeField]
  private TextMeshProUGUI explanationText;

  [SerializeField]
  private Button closeButton;

  #endregion

  #region Unity

  void Start()
  {
  }

  void Update()
  {
  }

  public override void OnPreInit()
  {
    base.OnPreInit();
    ShowBackground = false;
  }

  #endregion

  #region Public

  public void Init(float delay = 0)
  {
    // Even with a delay of 0 the sound plays on a later frame, not inside Init.
    StartCoroutine(ShowRoutine(delay));
  }

  private IEnumerator ShowRoutine(float delay)
  {
    yield return new WaitForSeconds(delay);
    SoundManager.PlaySound(AudioTypes.VIPActivate);
  }

  public void CloseButtonTapped()
  {
    Close();
  }

  #endregion
}
