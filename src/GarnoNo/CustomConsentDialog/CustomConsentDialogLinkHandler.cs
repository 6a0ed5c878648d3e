/*
 * Turns clicks on tagged link text in a TextMeshPro label into an in-app browser page. Awake
 * caches the label. Each pointer click hit-tests the mouse position against the label's links,
 * maps the clicked link's ID to a fixed address and opens that address with a fixed page title.
 */
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GarnoNo.CustomConsentDialog
{
    public class CustomConsentDialogLinkHandler : RGMonoBehaviour, IPointerClickHandler
    {
        private TextMeshProUGUI textMeshPro;

        private void Awake()
        {
            textMeshPro = GetComponent<TextMeshProUGUI>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The root canvas's world camera is passed so the hit test maps screen to canvas space
            // correctly for camera and world-space canvases; FindIntersectingLink returns -1 when
            // the point is over no link.
            int linkIndex = TMP_TextUtilities.FindIntersectingLink(
                textMeshPro, Input.mousePosition, textMeshPro.canvas.rootCanvas.worldCamera);

            if (linkIndex != -1)
            { // was a link clicked?
                TMP_LinkInfo linkInfo = textMeshPro.textInfo.linkInfo[linkIndex];

                // Stays empty for any link ID not matched below, so the check after the switch
                // makes unknown IDs open nothing.
                string url = string.Empty;

                switch (linkInfo.GetLinkID())
                {
                    case "google":
                        url = "https://policies.google.com/privacy";
                        break;

                    case "facebook":
                        url = "https://www.facebook.com/policy.php";
                        break;

                    case "applovin-privacy":
                        url = "https://www.applovin.com/privacy/";
                        break;

                    case "mopub-partners":
                        url = "https://www.mopub.com/legal/partners";
                        break;

                    case "belvotec":
                        url = "http://studio.example/terms/privacypolicy.html";
                        break;

                    case "tenjin":
                        url = "https://www.tenjin.io/privacy/";
                        break;

                    case "gameanalytics":
						url = "https://gameanalytics.com/privacy";
						break;
                }

                if (!string.IsNullOrEmpty(url))
                    InAppBrowser.OpenURL(url, new InAppBrowser.DisplayOptions()
                    {
                        pageTitle = "Sling Drift",
                    });
            }
        }

    }
}
