/*
 * Shows the player's gem balance and animates gains. An add updates the stored total in
 * CarUserDataManager at once. The displayed VisibleCurrency lags behind and rises as each flying
 * gem from RubyFlowHandler reaches the icon. Start syncs the display to the stored value and hooks
 * OnRubyReach into the flow, so it must run before any animated add. OnCurrencyUpdate fires after
 * every stored change.
 */
using UnityEngine;
using GarnoNo;
using UnityEngine.Events;
using TMPro;

public class Currency : RGMonoBehaviour
{
    [SerializeField]
    private Camera uiCamera;
    [SerializeField]
    private TextMeshProUGUI valueText;
    [SerializeField]
    private RubyFlowHandler rubyFlow;
    public RubyFlowHandler RubyFlow
    {
        get { return rubyFlow; }
    }

    [SerializeField]
    private Transform rubyIconTransform;

    public UnityAction OnCurrencyUpdate; //for delegates

    private double visibleCurrency;
    /// <summary>
    /// The setter refreshes the text, so every change to the shown value appears on screen
    /// immediately.
    /// </summary>
    public double VisibleCurrency
    {
        get { return visibleCurrency; }
        set
        {
            visibleCurrency = value;
            UpdateUI();
        }
    }

    void Start()
    {
        Sync();
        SetupRubyFlow();
    }

    public void Sync()
    {
        VisibleCurrency = CarUserDataManager.Instance.Currency;
    }
    public void UpdateUI()
    {
        valueText.SetText(VisibleCurrency.ToString());
    }
    /// <summary>
    /// This changes only the display; the stored total is left untouched.
    /// </summary>
    public void IncreaseVisibleCurrency(int amount)
    {
        VisibleCurrency += amount;
    }
    public void SetValuePermanent(int value)
    {
        CarUserDataManager.Instance.Currency = value;
        Sync();

        OnCurrencyUpdate?.Invoke();
    }
    public void AddValueWithAnimation(Transform rubyStartingPos, int claimedRubies, bool isDistorted = true)
    {
        // The stored total is raised before any animation starts, so the saved balance doesn't
        // depend on the animation finishing.
        CarUserDataManager.Instance.Currency += claimedRubies;

        var animationDuration = 15f;
        // Small claims run at about ten gems per second with a one-second minimum: 50 gems take 5
        // s and 5 gems take 1 s. From 150 gems up, the duration stays at 15 s.
        if (claimedRubies / animationDuration < 10f)
        {
            animationDuration = Mathf.Max(claimedRubies / 10f, 1);
        }

        if (isDistorted)
        {
            rubyFlow.SpawnRubyFlowDistorted(claimedRubies, animationDuration, 50, rubyStartingPos, rubyIconTransform);
        }
        else
        {
            rubyFlow.SpawnRubyFlowTwoStep(claimedRubies, animationDuration, 50, rubyStartingPos, rubyIconTransform);
        }

        OnCurrencyUpdate?.Invoke();
    }


    private void SetupRubyFlow()
    {
        rubyFlow
            .SetReferenceCamera(uiCamera)
            .AddOnRubyReach(OnRubyReach);

    }

    /// <summary>
    /// The flow reports an amount each time gems reach the icon. The cast to int drops any
    /// fractional part.
    /// </summary>
    private void OnRubyReach(double amount)
    {
        SoundManager.PlaySound(AudioTypes.RubyCollect);

        IncreaseVisibleCurrency((int)amount);
    }
}
