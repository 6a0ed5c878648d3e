/*
 * The road level colours (background, text) in level order, GameSettings.RoadLevelColors.
 */
using GarnoNo;

[System.Serializable]
public class ReorderableListLevel : ReorderableList<RoadLevelDetails>
{
}
