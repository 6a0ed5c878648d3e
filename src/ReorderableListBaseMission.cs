/*
 * The missions in the order they are played, MissionsManager.Missions.
 */
using GarnoNo;

[System.Serializable]
public class ReorderableListBaseMission : ReorderableList<BaseMission>
{
}
