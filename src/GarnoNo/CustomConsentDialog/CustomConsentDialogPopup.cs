/*
 * Runs a consent popup that moves between intro, detail, settings and warning pages and writes the
 * ads and analytics consent flags to the CustomConsentDialogManager singleton. Awake fills each
 * child label's format placeholders with the game name and colour and seeds both toggles from the
 * stored flags. Init picks the first page, and each navigation button sets nextPage and calls
 * OpenNextPage, which fades the shown page out before fading the queued one in.
 */
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GarnoNo;

namespace GarnoNo.CustomConsentDialog
{
    public class CustomConsentDialogPopup : PopupBase
    {
        [SerializeField]
        private string gameName = "Game Name Here";
        [SerializeField]
        private Color gameNameColor = Color.red;

        [SerializeField]
        private TMP_FontAsset gameFont;
        [SerializeField]
        private Toggle adsToggle;
        [SerializeField]
        private Toggle analyticsToggle;

        [SerializeField]
        private CustomConsentDialogPageHandler introPage;
        [SerializeField]
        private CustomConsentDialogPageHandler detailPage;
        [SerializeField]
        private CustomConsentDialogPageHandler settingsPage;
        [SerializeField]
        private CustomConsentDialogPageHandler warningPage;

        /// <summary>
        /// currentPage is the page on screen; nextPage is queued to appear once currentPage has
        /// faded out.
        /// </summary>
        private CustomConsentDialogPageHandler currentPage;
        private CustomConsentDialogPageHandler nextPage;

		private void Awake()
		{

			foreach (var item in transform.GetComponentsInChildren<TextMeshProUGUI>())
			{
				item.font = gameFont;
				// Placeholder {0} gets the game name and {1} the colour as a six-digit hex RGB
				// string without '#', so red gives "FF0000"; labels with no placeholders keep
				// their text, and any other unescaped brace makes string.Format throw.
				item.text = string.Format(item.text, gameName, ColorUtility.ToHtmlStringRGB(gameNameColor));
			}

			adsToggle.isOn = MonoSingleton<CustomConsentDialogManager>.Instance.AdsConsent;
			analyticsToggle.isOn = MonoSingleton<CustomConsentDialogManager>.Instance.AnalyticsConsent;

        }

		/// <summary>
		/// True starts at the intro page; false skips straight to the settings page.
		/// </summary>
		public void Init(bool isInitialShow = false)
        {
			if (isInitialShow)
                nextPage = introPage;
            else
                nextPage = settingsPage;
            OpenNextPage();
        }

		private void OpenNextPage()
        {
            // Two-pass transition: the first call starts the fade-out, clears currentPage and
            // returns; FadeOut later calls this method again, which now finds currentPage null and
            // fades nextPage in. Without clearing currentPage the callback would fade out again
            // instead.
            if (currentPage != null)
            {
                currentPage.FadeOut(OpenNextPage);
                currentPage = null;
                return;
            }

            nextPage.FadeIn();
            currentPage = nextPage;
            nextPage = null;
        }

        #region Intro Page

		public void IntroOKButtonPressed()
        {
            // One chained assignment sets both consent flags true before closing.
            MonoSingleton<CustomConsentDialogManager>.Instance.AnalyticsConsent = MonoSingleton<CustomConsentDialogManager>.Instance.AdsConsent = true;
            Close(0);
        }

        public void IntroNextButtonPressed()
        {
            nextPage = detailPage;
            OpenNextPage();
        } 

        #endregion

        #region Detail Page

        public void DetailOKButtonPressed()
        {
            MonoSingleton<CustomConsentDialogManager>.Instance.AnalyticsConsent = MonoSingleton<CustomConsentDialogManager>.Instance.AdsConsent = true;
            Close(0);
        }

        public void DetailNextButtonPressed()
        {
            nextPage = settingsPage;
            OpenNextPage();
        }

        #endregion

        #region Settings Page

        public void AnalyticsCheckboxChange(bool value)
        {
            MonoSingleton<CustomConsentDialogManager>.Instance.AnalyticsConsent = value;
        }

        public void AdsCheckboxChange(bool value)
        {
            MonoSingleton<CustomConsentDialogManager>.Instance.AdsConsent = value;
        }

        public void SettingsAcceptButtonPressed()
        {
            // If either flag is off, the warning page is shown instead of closing; only both on
            // closes at once.
            if (!MonoSingleton<CustomConsentDialogManager>.Instance.AdsConsent || !MonoSingleton<CustomConsentDialogManager>.Instance.AnalyticsConsent)
            {
                nextPage = warningPage;
                OpenNextPage();
            }
            else
                Close(0);
        }

        public void SettingsBackButtonPressed()
        {
            nextPage = detailPage;
            OpenNextPage();
        }

        #endregion

        #region Warning Page

        public void WarningFixButtonPressed()
        {
            nextPage = settingsPage;
            OpenNextPage();
        }

        public void WarningIUnderstandButtonPressed()
        {
            Close(0);
        } 

        #endregion
    }
}
