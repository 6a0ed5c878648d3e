// Stands in for the in-app browser plug-in. Written from the game's calls in src/ (OpenHyperlinks,
// CustomConsentDialogLinkHandler), not from the plug-in. It opens nothing: it logs the address it would open.
using UnityEngine;

public static class InAppBrowser
{
    public class DisplayOptions
    {
        public string pageTitle;
    }

    public static void OpenURL(string url, DisplayOptions displayOptions) =>
        Debug.Log("InAppBrowser: open " + url);
}
