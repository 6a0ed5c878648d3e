/*
 * Keeps the player's consent choice (ads and analytics) in PlayerPrefs and starts the ads once the
 * scene is up. Start hands AdsManager the consent (ConsentLoaded), applies the saved choice
 * (before any choice: no consent) through ConsentCheckListener, then starts the ad SDK, whose
 * start-up asks for the initial dialog while the user has given no ads consent. The initial
 * dialog opens only while no choice has been saved; the settings button always opens it. Closing
 * the dialog saves the choice and raises ConsentCheckListener, which applies it (MAX, Tenjin,
 * remote config, banner, settings button).
 */
using GarnoNo.CustomConsentDialog;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.Events;

namespace GarnoNo
{
    public class CustomConsentDialogManager : MonoSingleton<CustomConsentDialogManager>
    {
        private static readonly string AdsConsentKey = "AdsConsent";
        private static readonly string AnalyticsConsentKey = "AnalyticsConsent";

        [SerializeField]
        private CustomConsentDialogPopup consentDialogTemplate;

        public UnityAction ConsentCheckListener;

        /// <summary>
        /// Set by the dialog's buttons and toggles; saved when the dialog closes.
        /// </summary>
        public bool AdsConsent { get; set; }
        public bool AnalyticsConsent { get; set; }

        public bool FullConsent => AdsConsent && AnalyticsConsent;

        public override void Init()
        {
            AdsConsent = PlayerPrefs.GetInt(AdsConsentKey, 0) == 1;
            AnalyticsConsent = PlayerPrefs.GetInt(AnalyticsConsentKey, 0) == 1;
        }

        private void Start()
        {
            // Applies the saved choice, or no consent while none has been made, before the SDK
            // starts and checks it.
            AdsManager.Instance.ConsentLoaded();
            ConsentCheckListener?.Invoke();
            AdsManager.Instance.InitializeSdk();
        }

        public void ShowConsentDialog(bool isInitialShow)
        {
            // Once chosen (the dialog was closed on this or an earlier launch), Start has applied the
            // choice and only the settings button asks again.
            if (isInitialShow && PlayerPrefs.HasKey(AdsConsentKey))
                return;

            var dialog = Instantiate(consentDialogTemplate);
            dialog.OnClose += OnDialogClosed;
            PopupManager.Instance.Show(dialog);
            dialog.Init(isInitialShow);
        }

        private void OnDialogClosed(PopupBase popup)
        {
            PlayerPrefs.SetInt(AdsConsentKey, AdsConsent ? 1 : 0);
            PlayerPrefs.SetInt(AnalyticsConsentKey, AnalyticsConsent ? 1 : 0);
            ConsentCheckListener?.Invoke();
        }
    }
}
