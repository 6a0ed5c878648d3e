/*
 * Builds the missions popup from pooled MissionButton rows and keeps them in sync with
 * MissionsManager. Init skips multiplayer-race missions and completes any mission whose check
 * already passes. It then creates one row per mission and registers UpdateButtons as the manager's
 * update callback. HandleScrollAndPop scrolls to the active mission after layout and pops in a
 * window of up to seven rows around it. Closing clears the callback before closing the popup.
 */
using GarnoNo;
using GarnoNo.Popup;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionsPopup : PopupBase
{
    [SerializeField]
    private RectTransform missionsList;
    [SerializeField]
    private ScrollRect scroll;
    [SerializeField]
    private List<MissionButton> buttons;

    public void Init(float delay)
    {
        SoundManager.PlaySound(AudioTypes.Popup);
        buttons = new List<MissionButton>();

        var missions = MissionsManager.Instance.Missions.List;
        var shownMissions = new List<BaseMission>();
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].Type == MissionsType.MultiplayerCompleteRace)
            {
                print("cur task mission type is " + MissionsType.MultiplayerCompleteRace);
            }
            else
            {
                shownMissions.Add(missions[i]);
            }
        }
        for (int i = 0; i < shownMissions.Count; i++)
        {
            var curMission = shownMissions[i];
            if (curMission.CompletionCheck())
            {
                curMission.CompleteMission();
            }
            var mission = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<MissionButton>();
            mission.transform.SetParent(missionsList);
            mission.transform.localScale = Vector3.one;
            mission.MissionInfo = curMission;
           
            // The number comes from the full list, not the filtered one, so row numbers match the
            // manager's 1-based indices even with hidden missions in between.
            var index = missions.IndexOf(curMission);
            mission.Initialize(index + 1, MissionsManager.Instance.IsActive(index));
            mission.Popup = this;
            buttons.Add(mission);
        }

        // Assignment replaces any earlier listener, so only this popup is refreshed.
        MissionsManager.Instance.OnMissionsUpdate = UpdateButtons;

        StartCoroutine(HandleScrollAndPop(delay));
    }

    private IEnumerator HandleScrollAndPop(float delay)
    {
        // Waits a frame and forces a layout rebuild so the content size is final before the scroll
        // position is set.
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(scroll.content);
        var active = MissionsManager.Instance.ActiveMission;
        // The scroll position runs from 1 (top) to 0 (bottom). With 20 missions and active 10,
        // InverseLerp(17, 2, 9) = 8/15 ≈ 0.53. Active indices up to 3 give the top, and indices
        // from the count minus 2 upward give the bottom.
        var activeNormalized = Mathf.InverseLerp(MissionsManager.Instance.Missions.List.Count - 3, 2, active - 1);
        OnScrollUpdate(activeNormalized);
        var activeIndex = 0;
        // Picks the first of up to seven rows to animate, roughly centred on the active mission
        // and clamped near both ends. Max(…, 0) covers lists shorter than seven.
        if (active < 3)
            activeIndex = 0;
        else if (active > buttons.Count - 4)
            activeIndex = buttons.Count - 7;
        else
            activeIndex = active - 3;
        var interval = .1f;
        var curDelay = delay;
        for (int i = Mathf.Max(activeIndex, 0); i < activeIndex + 7 && i < buttons.Count; i++)
        {
            buttons[i].PopIn(curDelay);
            curDelay += interval;
        }


    }

    public void ScrollToNewMission()
    {
        var active = MissionsManager.Instance.ActiveMission;
        var activeNormalized = Mathf.InverseLerp(MissionsManager.Instance.Missions.List.Count - 3, 2, active - 1);
        // Tweens from the current position over 0.5s; iTween calls OnScrollUpdate by name each
        // step.
        iTween.ValueTo(gameObject, iTween.Hash(
                "from", scroll.verticalNormalizedPosition,
                "to", activeNormalized,
                "time", .5f,
                "easetype", iTween.EaseType.easeOutSine,
                "onupdate", "OnScrollUpdate"));
    }

    void OnScrollUpdate(float val)
    {
        scroll.verticalNormalizedPosition = val;
    }

    void UpdateButtons()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            var index = MissionsManager.Instance.Missions.List.IndexOf(buttons[i].MissionInfo);
            buttons[i].Initialize(index + 1, MissionsManager.Instance.IsActive(index));
        }
    }

    public void CloseButtonPressed()
    {
        // Cleared so the manager does not call UpdateButtons on rows after the popup has closed.
        MissionsManager.Instance.OnMissionsUpdate = null;
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2,"");
        Close(0);
    }
}
