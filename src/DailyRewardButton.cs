/*
 * Sets up one tile of the daily reward calendar. The tile shows its gem amount, doubled while a
 * subscription is active, and the tile's animator is driven into the given state. Only a tile with
 * a car group assigned can show a car picture instead. The picture is chosen by how many cars have
 * been claimed, and from four claimed on the tile falls back to the gem amount.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyRewardButton : RGMonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI amountText;

    [SerializeField]
    private int rewardDay;

    [SerializeField]
    private GameObject amountGroup;

    [SerializeField]
    private GameObject carGroup;

    [SerializeField]
    private Image carImage;
    [SerializeField]
    private Image carShadow;

    [SerializeField]
    private Image rubyIcon;

    /// <summary>
    /// Gem flights start from this point when this tile's day is claimed.
    /// </summary>
    public Transform RubyPos
    {
        get { return rubyIcon.transform; }
    }

    /// <summary>
    /// claimedCars defaults to 4, which falls to the default branch, so any call that omits it
    /// shows the amount.
    /// </summary>
    public void Initialize(int amount, DailyRewardState state, int claimedCars = 4)
    {
        // Doubling here affects only the label. DailyRewardsManager applies the same doubling to
        // the gems actually paid.
        amount = amount * ((PurchaseManager.Instance.IsSubActive) ? 2 : 1);
        amountText.text = $"+{amount.ToString()}";

        // State is set before the trigger fires, so any transition started by OnStateChange reads
        // the new value.
        animator.SetInteger("State", (int)state);
        animator.SetTrigger("OnStateChange");

        if(carGroup != null)
        {
            // Cases 0 to 3 show DailyCarImages at index claimedCars, which is the next car to
            // unlock. For example, with one car claimed the tile shows image 1. The shadow uses
            // the same sprite.
            switch (claimedCars)
            {
                case 0:
                    {
                        amountGroup.SetActive(false);
                        carGroup.SetActive(true);
                        var img = DailyRewardsManager.Instance.DailyCarImages[0];
                        carShadow.sprite = img;
                        carImage.sprite = img;
                    }
                    break;
                case 1:
                    {
                        amountGroup.SetActive(false);
                        carGroup.SetActive(true);
                        var img = DailyRewardsManager.Instance.DailyCarImages[1];
                        carShadow.sprite = img;
                        carImage.sprite = img;
                    }
                    break;
                case 2:
                    {
                        amountGroup.SetActive(false);
                        carGroup.SetActive(true);
                        var img = DailyRewardsManager.Instance.DailyCarImages[2];
                        carShadow.sprite = img;
                        carImage.sprite = img;
                    }
                    break;
                case 3:
                    {
                        amountGroup.SetActive(false);
                        carGroup.SetActive(true);
                        var img = DailyRewardsManager.Instance.DailyCarImages[3];
                        carShadow.sprite = img;
                        carImage.sprite = img;
                    }
                    break;
                default:
                    {
                        amountGroup.SetActive(true);
                        carGroup.SetActive(false);
                    }
                    break;
            }
            
        }
    }
}
