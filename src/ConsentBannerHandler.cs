/*
 * The consent banner of the menu, shown while the player has not given full consent. It is
 * hidden while a run is on (OnGameStart) and comes back when the run ends (OnGameEnd); a new
 * consent choice shows or hides it at once.
 */
using GarnoNo;
using UnityEngine;

public class ConsentBannerHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject banner;

    private bool isInGame;

    private void Start()
    {
        MonoSingleton<CustomConsentDialogManager>.Instance.ConsentCheckListener += UpdateBanner;
        UpdateBanner();
    }

    public void OnGameStart()
    {
        isInGame = true;
        UpdateBanner();
    }

    public void OnGameEnd()
    {
        isInGame = false;
        UpdateBanner();
    }

    private void UpdateBanner()
    {
        banner.SetActive(!isInGame && !MonoSingleton<CustomConsentDialogManager>.Instance.FullConsent);
    }
}
