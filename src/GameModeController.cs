/*
 * The menu's single/multiplayer switch. It stays hidden until multiplayer is unlocked through the
 * missions; UnlockWithAnimation pops it in. OnModeButtonTap flips the mode before a run starts.
 * The choice is kept in PlayerPrefs and read by the race through IsMultiplayerSelected (always
 * false while multiplayer is locked).
 */
using System.Collections;
using UnityEngine;

public class GameModeController : MonoBehaviour
{
    private static readonly string MultiplayerSelectedKey = "MultiplayerSelected";

    [SerializeField]
    private GameObject singleModeIndicator;
    [SerializeField]
    private GameObject multiplayerModeIndicator;
    [SerializeField]
    private float unlockAnimationTime = 0.5f;

    public static bool IsMultiplayerSelected
    {
        get { return CarUserDataManager.Instance.IsMultiplayerUnlocked && PlayerPrefs.GetInt(MultiplayerSelectedKey, 0) == 1; }
        private set { PlayerPrefs.SetInt(MultiplayerSelectedKey, value ? 1 : 0); }
    }

    private void Start()
    {
        transform.localScale = CarUserDataManager.Instance.IsMultiplayerUnlocked ? Vector3.one : Vector3.zero;
        UpdateIndicators();
    }

    public IEnumerator UnlockWithAnimation()
    {
        UpdateIndicators();
        iTween.Stop(gameObject);
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", unlockAnimationTime, "easetype", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(unlockAnimationTime);
    }

    public void OnModeButtonTap()
    {
        if (!CarUserDataManager.Instance.IsMultiplayerUnlocked || GameManager.Instance.IsStarted)
            return;

        IsMultiplayerSelected = !IsMultiplayerSelected;
        SoundManager.PlaySound(AudioTypes.MenuButtonUp);
        UpdateIndicators();
    }

    private void UpdateIndicators()
    {
        singleModeIndicator.SetActive(!IsMultiplayerSelected);
        multiplayerModeIndicator.SetActive(IsMultiplayerSelected);
    }
}
