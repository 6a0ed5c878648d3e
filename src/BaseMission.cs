/*
 * One mission of the mission list. MissionsManager passes it the values reported for its type
 * while it is the active mission: by default the latest value is kept (a score, a rank, a streak)
 * and the mission is done once it reaches Target; EventAmountMission counts reports instead and
 * ExactValueMission needs the exact Target. Progress and the completed, skipped and claimed states
 * are kept in PlayerPrefs under the mission's Key. Skipping costs SkipPrice gems, which grows with
 * each mission skipped.
 */
using UnityEngine;

public class BaseMission : ScriptableObject
{
    public string Key;
    public MissionsType Type;
    public string Description;
    public int Target;
    public int Reward;

    private string ValueKey => "MissionValue_" + Key;
    private string CompletedKey => "MissionCompleted_" + Key;
    private string SkippedKey => "MissionSkipped_" + Key;
    private string ClaimedKey => "MissionClaimed_" + Key;

    private int currentValue;
    public int CurrentValue
    {
        get { return currentValue; }
        protected set
        {
            currentValue = value;
            PlayerPrefs.SetInt(ValueKey, value);
        }
    }

    public bool IsCompleted { get; private set; }
    public bool IsSkipped { get; private set; }
    public bool IsClaimed { get; private set; }

    public int SkipPrice => MissionsManager.Instance.CurrentSkipPrice;

    public void Initialize()
    {
        currentValue = PlayerPrefs.GetInt(ValueKey, 0);
        IsCompleted = PlayerPrefs.GetInt(CompletedKey, 0) == 1;
        IsSkipped = PlayerPrefs.GetInt(SkippedKey, 0) == 1;
        IsClaimed = PlayerPrefs.GetInt(ClaimedKey, 0) == 1;
    }

    public virtual void EnterValue(int value)
    {
        CurrentValue = value;
    }

    public virtual bool CompletionCheck()
    {
        return CurrentValue >= Target;
    }

    /// <summary>
    /// Pays the skip price; the mission is skipped only if the gems were there.
    /// </summary>
    public void SkipMission()
    {
        if (!GameManager.Instance.SpendCurrency(SkipPrice))
            return;

        IsSkipped = true;
        PlayerPrefs.SetInt(SkippedKey, 1);
    }

    public void CompleteMission()
    {
        IsCompleted = true;
        PlayerPrefs.SetInt(CompletedKey, 1);
    }

    /// <summary>
    /// Marks the reward as taken; MissionsManager pays it.
    /// </summary>
    public void ClaimReward()
    {
        IsClaimed = true;
        PlayerPrefs.SetInt(ClaimedKey, 1);
    }
}
