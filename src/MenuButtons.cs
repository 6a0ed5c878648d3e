/*
 * Runs the main menu's side buttons: Start slides both button columns in, sets notification badges
 * and reacts to purchase, currency and mission state, and the tap handlers open the VIP, market
 * and missions popups. leftButtons[0] carries the market badge, leftButtons[1] is the button
 * disabled once VIP is active, and rightButtons[0] carries the missions badge, so list order in
 * the inspector matters. Purchase events are subscribed in Start and removed in OnDisable. When
 * enough missions are completed, UnlockMultiplayerMode sets the saved flag and plays a fading,
 * rising "unlocked" text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine.UI;
using TMPro;
public class MenuButtons : RGMonoBehaviour
{
    [SerializeField]
    private List<MenuButtonItem> leftButtons;
    [SerializeField]
    private List<MenuButtonItem> rightButtons;
    [SerializeField]
    private MissionsPopup missionsPopupTemplate;
    [SerializeField]
    private PopupVIP vipPopupTemplate;
    [SerializeField]
    private PopupMarket popupMarketTemplate;

    [SerializeField]
    private Currency currency;
    [SerializeField]
    private GameModeController gameModeController;

    [SerializeField]
    private TextMeshProUGUI unlockedText;
    /// <summary>
    /// Set while a market popup is open and cleared by that popup's OnClose, so repeated taps
    /// cannot stack several markets.
    /// </summary>
    private bool hasActiveMarket;
    private void Start()
    {
        // The left and right columns are staggered by 0.05s so they interleave: left gets 0, 0.1,
        // 0.2 and right gets 0.05, 0.15, 0.25.
        for (int i = 0; i < leftButtons.Count; i++)
        {
            leftButtons.ElementAt(i).Show(i * 0.1f, 0.2f);
        }
        for (int i = 0; i < rightButtons.Count; i++)
        {
            rightButtons.ElementAt(i).Show(i * 0.1f + 0.05f, 0.2f);
        }
        if (MissionsManager.Instance.GetUnclaimedMissionCount() > 0)
        {
            rightButtons.ElementAt(0).ShowNotification();
        }

        if (PurchaseManager.Instance.IsSubActive)
        {
            ActivateVIP();
        }
        // WillShowVIPMarket is set when the VIP popup closes with a subscription active, so the
        // badge also shows after subscribing regardless of currency.
        if (CarUserDataManager.Instance.Currency >= 1000 || CarUserDataManager.Instance.WillShowVIPMarket)
        {
            leftButtons.ElementAt(0).ShowNotification();
        }
        // After a currency change only the 1000 threshold is checked, so the WillShowVIPMarket
        // reason for the badge is not kept here.
        currency.OnCurrencyUpdate += () =>
        {
            if (CarUserDataManager.Instance.Currency >= 1000)
            {
                leftButtons.ElementAt(0).ShowNotification();
            }
            else
            {
                leftButtons.ElementAt(0).HideNotification();
            }
        };

        PurchaseManager.Instance.OnPurchaseCompleted += OnPurchaseCompleted;
        PurchaseManager.Instance.OnPurchaseInitialized += OnPurchaseInit;

        // CompletedMissionCount > setting - 1 means at least the setting: with a setting of 5,
        // five completed missions unlock the mode.
        if (!CarUserDataManager.Instance.IsMultiplayerUnlocked && MissionsManager.Instance.CompletedMissionCount > GameManager.Instance.GameSettings.MissionCountToUnlockMultiplayerMode - 1)
        {
            UnlockMultiplayerMode();
        }
    }

    /// <summary>
    /// The subscription state may only be known once the purchase system has initialised, so VIP is
    /// checked again here as well as in Start.
    /// </summary>
    void OnPurchaseInit()
    {
        if (PurchaseManager.Instance.IsSubActive)
        {
            ActivateVIP();
        }
    }

    void DisableAdsButton()
    {
        leftButtons.ElementAt(1).DisableButton();
    }

    public void ActivateVIP()
    {
        leftButtons.ElementAt(1).DisableButton();
    }

    public void OnInstagramButtonTap()
    {
        Application.OpenURL("instagram://user?username=examplestudio");
        var car = CarUserDataManager.Instance.carDetails.List.FirstOrDefault((o) => o.UnlockType == CarUnlockType.LikeSocial && o.Key != "CarInstagramRuby");

        if (car != null)
        {
            car.IsUnlocked = true;
        }
        else
        {
            Debug.LogWarning("Instagram car could not be found in carDetails!");
        }
    }




    public void OnVipButtonTap()
    {
        // Returns without a popup until purchases are initialised, because the popup's content
        // depends on the purchase system.
        if (!PurchaseManager.Instance.IsInitialized()) { return; }
        PopupVIP p = GameObject.Instantiate(vipPopupTemplate);
        p.OnClose += (x) =>
        {
            if (PurchaseManager.Instance.IsSubActive)
            {
                CarUserDataManager.Instance.WillShowVIPMarket = true;
            }
        };
        MonoSingleton<PopupManager>.Instance.Show(p, 0, false);
        p.Init();
    }
    public void OnCarMarketButtonTap()
    {
        if (hasActiveMarket) return;
        PopupMarket p = GameObject.Instantiate(popupMarketTemplate);
        p.OnClose += (x) => { hasActiveMarket = false; };
        MonoSingleton<PopupManager>.Instance.Show(p, 0, false);
        p.Init();
        hasActiveMarket = true;
    }
    public void OnMissonsButtonTap()
    {
        MissionsPopup p = GameObject.Instantiate(missionsPopupTemplate);
        // The check is made on close because claiming inside the popup changes both the unclaimed
        // count and CompletedMissionCount.
        p.OnClose += (x) =>
        {
            if (MissionsManager.Instance.GetUnclaimedMissionCount() <= 0)
            {
                rightButtons.ElementAt(0).HideNotification();
            }
            if (!CarUserDataManager.Instance.IsMultiplayerUnlocked && MissionsManager.Instance.CompletedMissionCount > GameManager.Instance.GameSettings.MissionCountToUnlockMultiplayerMode - 1)
            {
                UnlockMultiplayerMode();
            }
        };

        MonoSingleton<PopupManager>.Instance.Show(p, 0, false);
        p.Init(0.1f);
    }
    public void OnNoAdsButtonTap()
    {
        if (!PurchaseManager.Instance.IsInitialized()) { return; }
        PurchaseManager.Instance.RemoveAds();
    }
    public void OnLeaderboardButtonTap()
    {
        GameCenterManager.Instance.ShowLeaderboard();
    }

    void OnPurchaseCompleted(string id)
    {
        ActivateVIP();
    }

    public void OnDisable()
    {
        if (PurchaseManager.Instance != null)
        {
            PurchaseManager.Instance.OnPurchaseCompleted -= OnPurchaseCompleted;
            PurchaseManager.Instance.OnPurchaseInitialized -= OnPurchaseInit;
        }
    }
    public void Close()
    {
        for (int i = 0; i < leftButtons.Count; i++)
        {
            leftButtons.ElementAt(i).Hide(i * 0.1f, 0.2f);
        }
        for (int i = 0; i < rightButtons.Count; i++)
        {
            rightButtons.ElementAt(i).Hide(i * 0.1f + 0.05f, 0.2f);
        }
    }

    public void UnlockMultiplayerMode()
    {
        CarUserDataManager.Instance.IsMultiplayerUnlocked = true;

        StartCoroutine(gameModeController.UnlockWithAnimation());

        // The alpha is reset to 1 and the text is re-enabled because OnTextAnimationCompleted
        // deactivates it at the end of a previous run.
        unlockedText.SetAlpha(1f);
        unlockedText.gameObject.SetActive(true);
        // iTween calls OnTextAlphaUpdate and OnTextAnimationCompleted by name on this object, so
        // renaming those methods breaks the fade silently. The fade takes 2.1s after a 0.2s delay
        // and ends with the 2.3s rise.
        iTween.ValueTo(unlockedText.gameObject, new Hashtable() {
            {"from", 1f },
            {"to", 0f },
            {"time", 2.1f },
            {"delay", 0.2f },
            {"easetype", iTween.EaseType.linear },
            {"onUpdate", "OnTextAlphaUpdate" },
            {"oncomplete", "OnTextAnimationCompleted" },
            {"oncompletetarget", gameObject },
            {"onupdatetarget", gameObject }
        });
        // Moves the text up by 2 world units in the same 2.3s, so it rises while it fades.
        iTween.MoveTo(unlockedText.gameObject, new Hashtable() {
            {"y", unlockedText.transform.position.y + 2 },
            {"time", 2.3f },
            {"easetype", iTween.EaseType.linear }
        });
    }

    void OnTextAlphaUpdate(float newAlpha)
    {
        unlockedText.SetAlpha(newAlpha);
    }
    void OnTextAnimationCompleted()
    {
        unlockedText.gameObject.SetActive(false);
    }


}
