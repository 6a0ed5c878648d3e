/*
 * Keeps the ordered mission list and works out which mission is active: the first one that is
 * neither skipped nor completed. UpdateMissions recomputes the active index and the completed
 * count after any change, then raises OnMissionsUpdate so an open popup can redraw. Progress
 * reports reach only the active mission, and only when the type matches.
 */
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using UnityEngine;
using UnityEngine.Events;

public class MissionsManager : MonoSingleton<MissionsManager>
{

    /// <summary>
    /// Holds one listener at a time; MissionsPopup assigns it on open and clears it on close.
    /// </summary>
    public UnityAction OnMissionsUpdate;

    public ReorderableListBaseMission Missions;

    /// <summary>
    /// Set to -1 when no mission is left open, which the range checks below treat as no active
    /// mission.
    /// </summary>
    public int ActiveMission { get; private set; }

    public int CurrentSkipPrice
    {
        get
        {
            // The price grows with each skip: a base of 10, an increment of 5 and 2 skips give 20.
            return GameManager.Instance.GameSettings.BaseSkipPrice + GetSkippedMissionCount() * GameManager.Instance.GameSettings.IncrementalSkipPrice;
        }
    }

    /// <summary>
    /// Counts claimed missions only up to the active one, because UpdateMissions stops scanning
    /// there.
    /// </summary>
    public int CompletedMissionCount { get; private set; }

    private void Awake()
    {
        // Null entries are removed in Awake, before Start calls Initialize on each mission.
        InitMissions();
    }
    private void Start()
    {
        foreach (BaseMission o in Missions.List)
        {
            o.Initialize();
        }
        UpdateMissions();
    }

    public void EventReport(MissionsType type, int value)
    {
        if (Missions.List.Count > ActiveMission && ActiveMission >= 0)
        {

            var m = Missions[ActiveMission];
            if (m.Type == type)
            {
                m.EnterValue(value);
            }
        }
    }

    public BaseMission GetCurrentActiveMission()
    {
        BaseMission mission = null;
        if (Missions.List.Count > ActiveMission && ActiveMission >= 0)
        {
            mission = Missions[ActiveMission];
        }
        return mission;
    }
    public void CheckMissionCompleted()
    {
        if (Missions.List.Count > ActiveMission && ActiveMission >= 0)
        {

            var m = Missions[ActiveMission];
            if (m.CompletionCheck())
            {
                m.CompleteMission();
                UpdateMissions();
            }
        }
    }

    public bool IsActive(int index)
    {
        return ActiveMission == index;
    }

    public void MissionSkipped(int index)
    {
        // The index is 1-based as shown on the rows, so 1 refers to the first mission.
        Missions[index - 1].SkipMission();
        UpdateMissions();
    }

    public void MissionClaimed(int index, Transform rubyIcon)
    {
        var mission = Missions[index - 1];
        mission.ClaimReward();
        GameManager.Instance.CurrencyPanel.AddValueWithAnimation(rubyIcon, mission.Reward, true);
        UpdateMissions();
    }

    private void UpdateMissions()
    {
        ActiveMission = -1;
        CompletedMissionCount = 0;
        for (int i = 0; i < Missions.List.Count; i++)
        {
            var m = Missions[i];
            if (m.IsClaimed)
            {
                CompletedMissionCount++;
            }
            if (m.IsSkipped == false && m.IsCompleted == false)
            {
                ActiveMission = i;
                break;
            }
        }
        if (OnMissionsUpdate != null)
        {
            OnMissionsUpdate();
        }
    }

    public int GetUnclaimedMissionCount()
    {
        return Missions.List.Count(p => p.IsCompleted && p.IsClaimed == false);
    }

    public int GetSkippedMissionCount()
    {
        return Missions.List.Count(o => o.IsSkipped);
    }
    private void InitMissions()
    {
        for (int i = 0; i < Missions.List.Count; i++)
        {
            if (Missions.List[i] == null)
            {
                Missions.List.RemoveAt(i);
                // Steps back so the element moved into the removed slot is checked too.
                i--;
            }
        }
    }

}
