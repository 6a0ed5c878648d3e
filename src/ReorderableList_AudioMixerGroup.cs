/*
 * SoundManager's mixer groups, indexed by AudioTypes.
 */
using GarnoNo;
using UnityEngine.Audio;

[System.Serializable]
public class ReorderableList_AudioMixerGroup : ReorderableList<AudioMixerGroup>
{
}
