/*
 * A slide-out settings menu that one settings button opens and closes. Open activates the four
 * option buttons, tweens the background back to its saved width and grows the buttons to 41 by 41
 * one after another, while the settings button rotates to -45 degrees. Close runs the reverse,
 * shrinking everything to zero size. The tweens send their values to this panel's size callbacks,
 * which write each sizeDelta. The settings button stays non-interactable until the rotation tween
 * finishes and calls OnAnimationComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SettingsPanel : RGMonoBehaviour
{
    public Sprite[] soundSprits;
    [SerializeField]
    private RectTransform background;
    [SerializeField]
    private RectTransform soundButton;
    [SerializeField]
    private RectTransform hapticButton;
    [SerializeField]
    private RectTransform restoreButton;
    [SerializeField]
    private RectTransform consentButton;

    [SerializeField]
    private Button settingsButton;

    private float backgroundWidth;

    public bool IsSoundDisabled
    {
        get{
            // Stored as 1 for enabled and 0 for disabled; a missing key defaults to 1, so sound
            // starts enabled.
            return PlayerPrefs.GetInt("SoundSettingKey", 1) == 0;
        }
        set
        {
            PlayerPrefs.SetInt("SoundSettingKey", value == true ? 0 : 1);
        }
    }

    void Start()
    {
        isOpen = false;
        // The background width from the layout is kept as the target that Open restores, since
        // Close shrinks the width to zero.
        backgroundWidth = background.sizeDelta.x;
        // Applies the saved sound setting at launch, before the panel is ever opened.
        AudioListener.volume = IsSoundDisabled ? 0 : 1;
        // Each consent check refreshes the consent button's animator state and disables its
        // interaction again.
        CustomConsentDialogManager.Instance.ConsentCheckListener += UpdateConsentButton;
        CustomConsentDialogManager.Instance.ConsentCheckListener += HandleConsentButtonInteractivity;
        HandleConsentButtonInteractivity();
        // Nothing in this class makes the restore button interactable again.
        restoreButton.gameObject.GetComponent<Button>().interactable = false;
    }

    public void HandleConsentButtonInteractivity(){
        consentButton.GetComponent<Button>().interactable = false;
    }
    bool isOpen;
    void Open()
    {
        // Sprite index 0 is used when sound is disabled and index 1 when it is enabled.
        soundButton.GetComponent<Image>().overrideSprite = soundSprits[IsSoundDisabled ? 0 : 1];
        SoundManager.PlaySound(AudioTypes.SlideOpen);
        isOpen = true;
        // Blocks further taps until OnAnimationComplete re-enables the button.
        settingsButton.interactable = false;
        iTween.Stop(gameObject);

        soundButton.gameObject.SetActive(true);
        hapticButton.gameObject.SetActive(true);
        restoreButton.gameObject.SetActive(true);
        consentButton.gameObject.SetActive(true);

        // onupdatetarget sends each tweened value to this panel's OnBackgroundSizeUpdate instead
        // of to the background object.
        iTween.ValueTo(background.gameObject, iTween.Hash("from", background.sizeDelta, "to", new Vector2(backgroundWidth, background.sizeDelta.y), "time", .25f, "easetype", iTween.EaseType.easeOutBack, "onupdate", "OnBackgroundSizeUpdate", "onupdatetarget", gameObject));
        // Delays from 0.05 to 0.2 s make the buttons appear one after another: sound, haptic,
        // restore, then consent.
        iTween.ValueTo(soundButton.gameObject, iTween.Hash("from", soundButton.sizeDelta, "to", new Vector2(41, 41), "time", .15f, "delay", .05f, "easetype", iTween.EaseType.easeOutBack, "onupdate", "OnSoundButtonSizeUpdate", "onupdatetarget", gameObject));
        iTween.ValueTo(hapticButton.gameObject, iTween.Hash("from", hapticButton.sizeDelta, "to", new Vector2(41, 41), "time", .15f, "delay", .1f, "easetype", iTween.EaseType.easeOutBack, "onupdate", "OnHapticButtonSizeUpdate", "onupdatetarget", gameObject));
        iTween.ValueTo(restoreButton.gameObject, iTween.Hash("from", restoreButton.sizeDelta, "to", new Vector2(41, 41), "time", .15f, "delay", .15f, "easetype", iTween.EaseType.easeOutBack, "onupdate", "OnRestoreButtonSizeUpdate", "onupdatetarget", gameObject));
        iTween.ValueTo(consentButton.gameObject, iTween.Hash("from", consentButton.sizeDelta, "to", new Vector2(41, 41), "time", .15f, "delay", .2f, "easetype", iTween.EaseType.easeOutBack, "onupdate", "OnConsentButtonSizeUpdate", "onupdatetarget", gameObject));
        // Only this rotation tween has an oncomplete; it ends after 0.3 s and drives
        // OnAnimationComplete for both opening and closing.
        iTween.RotateTo(settingsButton.gameObject, iTween.Hash("z", -45, "time", .3f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "OnAnimationComplete", "oncompletetarget", gameObject));

    
        hapticButton.GetComponent<Animator>().SetBool("IsActive", !RubyHapticManager.IsDisabled);
        soundButton.GetComponent<Animator>().SetBool("IsActive", !IsSoundDisabled);

        UpdateConsentButton();
    }

    void Close()
    {
        SoundManager.PlaySound(AudioTypes.SlideOpen);
        isOpen = false;
        settingsButton.interactable = false;
        iTween.Stop(gameObject);
        iTween.ValueTo(background.gameObject, iTween.Hash("from", background.sizeDelta, "to", new Vector2(0, background.sizeDelta.y), "time", .25f, "easetype", iTween.EaseType.easeInBack, "onupdate", "OnBackgroundSizeUpdate", "onupdatetarget", gameObject));
        // Closing uses the reverse order, consent first and sound last, and every button reaches
        // zero size by 0.3 s.
        iTween.ValueTo(soundButton.gameObject, iTween.Hash("from", soundButton.sizeDelta, "to", new Vector2(0, 0), "time", .15f, "delay", .15f, "easetype", iTween.EaseType.easeInBack, "onupdate", "OnSoundButtonSizeUpdate", "onupdatetarget", gameObject));
        iTween.ValueTo(hapticButton.gameObject, iTween.Hash("from", hapticButton.sizeDelta, "to", new Vector2(0, 0), "time", .15f, "delay", .1f, "easetype", iTween.EaseType.easeInBack, "onupdate", "OnHapticButtonSizeUpdate", "onupdatetarget", gameObject));
        iTween.ValueTo(restoreButton.gameObject, iTween.Hash("from", restoreButton.sizeDelta, "to", new Vector2(0, 0), "time", .15f, "delay", .05f, "easetype", iTween.EaseType.easeInBack, "onupdate", "OnRestoreButtonSizeUpdate", "onupdatetarget", gameObject));
        iTween.ValueTo(consentButton.gameObject, iTween.Hash("from", consentButton.sizeDelta, "to", new Vector2(0, 0), "time", .15f, "delay", 0, "easetype", iTween.EaseType.easeInBack, "onupdate", "OnConsentButtonSizeUpdate", "onupdatetarget", gameObject));
        iTween.RotateTo(settingsButton.gameObject, iTween.Hash("z", 0, "time", .3f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "OnAnimationComplete", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Receives iTween updates for the sound button; the size callbacks below do the same for their
    /// own rects.
    /// </summary>
    void OnSoundButtonSizeUpdate(Vector2 value)
    {
        soundButton.sizeDelta = value;
    }
    void OnHapticButtonSizeUpdate(Vector2 value)
    {
        hapticButton.sizeDelta = value;
    }
    void OnRestoreButtonSizeUpdate(Vector2 value)
    {
        restoreButton.sizeDelta = value;
    }
    void OnConsentButtonSizeUpdate(Vector2 value)
    {
        consentButton.sizeDelta = value;
    }
    void OnBackgroundSizeUpdate(Vector2 value)
    {
        background.sizeDelta = value;
    }


    public void OnAnimationComplete()
    {
        // After closing, the zero-size buttons are deactivated; after opening they stay active.
        if (!isOpen)
        {
            restoreButton.gameObject.SetActive(false);
            hapticButton.gameObject.SetActive(false);
            soundButton.gameObject.SetActive(false);
            consentButton.gameObject.SetActive(false);
        }
        settingsButton.interactable = true;
    }

    public void OnSettingsButtonTap()
    {
        if (isOpen)
            Close();
        else
            Open();
    }

    public void OnHapticButtonTap()
    {
        // The animator flag is the inverse of the disabled state, so IsActive true means haptics
        // are on.
        RubyHapticManager.IsDisabled = !RubyHapticManager.IsDisabled;
        hapticButton.GetComponent<Animator>().SetBool("IsActive", !RubyHapticManager.IsDisabled);
    }

    

    public void OnMusicButtonTap()
    {
        IsSoundDisabled = !IsSoundDisabled;
        // Muting goes through the global AudioListener volume, so it affects every sound; the
        // preference is saved first so it persists.
        AudioListener.volume = IsSoundDisabled ? 0 : 1;
        soundButton.GetComponent<Animator>().SetBool("IsActive", !IsSoundDisabled);

        soundButton.GetComponent<Image>().overrideSprite = soundSprits[IsSoundDisabled ? 0 : 1];
    }

    public void OnRestoreButtonTap()
    {
        PurchaseManager.Instance.RestorePurchases();
    }

    public void OnConsentButtonTap(){
        CustomConsentDialogManager.Instance.ShowConsentDialog(false);
    }

    public void UpdateConsentButton(){
        // The consent button shows as active only when the consent manager reports full consent.
        consentButton.GetComponent<Animator>().SetBool("IsActive", CustomConsentDialogManager.Instance.FullConsent);
    }

    public void OnLeaderboardButtonTap()
    {
        GameCenterManager.Instance.ShowLeaderboard();
    }
}
