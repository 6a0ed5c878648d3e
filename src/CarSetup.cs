/*
 * One car of the market: its id and save key, type, how it is unlocked and the value needed
 * (gems, ads to watch, daily-reward car number, or VIP subscription days), and its sprites.
 * IsUnlocked and AccumulatedValue (ads watched so far) are kept in PlayerPrefs under the key.
 * Default cars are always unlocked, daily-reward cars once that many cars have been claimed from
 * the daily rewards, VIP cars once the subscription has run ValueToUnlock days.
 */
using GarnoNo;
using UnityEngine;

public class CarSetup : ScriptableObject
{
    public int Id;
    public string Key;
    public CarTypes Type;
    public CarUnlockType UnlockType;
    public int ValueToUnlock;
    public Sprite Image;
    public Sprite PerfectImage;

    private string UnlockedKey => "CarUnlocked_" + Key;
    private string AccumulatedValueKey => "CarAccumulatedValue_" + Key;

    public bool IsUnlocked
    {
        get
        {
            switch (UnlockType)
            {
                case CarUnlockType.Default:
                    return true;
                case CarUnlockType.DailyReward:
                    if (MonoSingleton<DailyRewardsManager>.Instance.ClaimedCars >= ValueToUnlock)
                        return true;
                    break;
                case CarUnlockType.VIP:
                    if (PurchaseManager.Instance.IsSubActive && PurchaseManager.Instance.TotalSubscriptionTime >= ValueToUnlock)
                        return true;
                    break;
            }
            return PlayerPrefs.GetInt(UnlockedKey, 0) == 1;
        }
        set { PlayerPrefs.SetInt(UnlockedKey, value ? 1 : 0); }
    }

    public int AccumulatedValue
    {
        get { return PlayerPrefs.GetInt(AccumulatedValueKey, 0); }
        set { PlayerPrefs.SetInt(AccumulatedValueKey, value); }
    }
}
