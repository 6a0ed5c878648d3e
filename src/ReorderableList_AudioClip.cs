/*
 * SoundManager's sound clips, indexed by AudioTypes.
 */
using GarnoNo;
using UnityEngine;

[System.Serializable]
public class ReorderableList_AudioClip : ReorderableList<AudioClip>
{
}
