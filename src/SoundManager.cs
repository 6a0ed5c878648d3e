/*
 * A singleton that offers static entry points for game audio. A one-shot sound takes a SoundObject
 * from the ObjectPooler and plays the clip and mixer group listed at that sound's AudioTypes
 * index. Lightning shock and tire screech are held sounds: each start takes a new pooled
 * SoundObject, keeps it in a field and fades its volume up. The matching stop fades that kept
 * object to zero and then calls its Stop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using GarnoNo;
using GarnoNo.Haptic;
using TMPro;
using System;

public class SoundManager : MonoSingleton<SoundManager> {
    /// <summary>
    /// clips and groups are indexed by the AudioTypes value cast to int, so both lists must hold
    /// one entry per enum value, in the same order.
    /// </summary>
    [SerializeField]
    ReorderableList_AudioClip clips;

    [SerializeField]
    ReorderableList_AudioMixerGroup groups;

    [SerializeField] private float ThrottleMinT;
    [SerializeField] private float ThrottleRate = 0.2f;
    [SerializeField] private float ThrottleSwitchTime = 0.05f;
    [SerializeField] private float ThrottleMaxT = 1.0f;
    [Range(0.0f,1.0f)] public float ScreechVolume;

    [Header("Tire Screeching Settings")]
    [SerializeField]
    private List<AudioClip> tireScreechingClips;
    
    private SoundObject tireScreeching;
    private SoundObject lightningShock;

    [SerializeField]
    private AudioMixerGroup tireScreechingGroup;

    void Awake()
    {
    }

    void Start()
    {
    }

    public static void PlayLightningShock(float transitionTime = 0.2f) {
        // The field is overwritten with a fresh pooled object each time, so StopLightningShock
        // affects only the most recent start.
        MonoSingleton<SoundManager>.Instance.lightningShock = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<SoundObject>(string.Empty);
		// Any ModularSoundOff fade on this object is cancelled so it cannot stop the sound that is
		// about to start.
		iTween.StopByName(MonoSingleton<SoundManager>.Instance.lightningShock.gameObject, "ModularSoundOff");
		SoundObject soundObj  = MonoSingleton<SoundManager>.Instance.lightningShock;
		soundObj.Play(MonoSingleton<SoundManager>.Instance.clips[(int)AudioTypes.LightningShock], MonoSingleton<SoundManager>.Instance.groups[(int)AudioTypes.LightningShock]);
		// Fades from whatever volume the pooled object holds up to 1 over transitionTime, through
		// SoundObject.VolumeControl.
		iTween.ValueTo(soundObj.gameObject, iTween.Hash("name", "ModularSoundOn", "from", soundObj.volume, "to", 1f, "time", transitionTime, "onupdate", "VolumeControl", "easetype", iTween.EaseType.easeOutSine));

    }
    public static void StopLightningShock(float transitionTime = 0.2f)
    {
        // The field is null only before the first start, and then there is nothing to fade.
        if(MonoSingleton<SoundManager>.Instance.lightningShock == null) return;
        iTween.StopByName(MonoSingleton<SoundManager>.Instance.lightningShock.gameObject, "ModularSoundOn");
		// When the fade to 0 completes, iTween calls SoundObject.Stop, and the object's cleanup
		// routine then deactivates it.
		iTween.ValueTo(MonoSingleton<SoundManager>.Instance.lightningShock.gameObject, iTween.Hash("name", "ModularSoundOff", "from", MonoSingleton<SoundManager>.Instance.lightningShock.volume, "to", 0f, "time", transitionTime, "onupdate", "VolumeControl", "oncomplete", "Stop", "easetype", iTween.EaseType.easeOutSine));
    }

    public static void PlayTireScreech(float transitionTime = 0.2f) {
        MonoSingleton<SoundManager>.Instance.tireScreeching = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<SoundObject>(string.Empty);
		iTween.StopByName(MonoSingleton<SoundManager>.Instance.tireScreeching.gameObject, "ModularSoundOff");
		SoundObject soundObj  = MonoSingleton<SoundManager>.Instance.tireScreeching;
        // Unlike the lightning shock, the clip is picked at random from tireScreechingClips and
        // played through the dedicated screech group.
        soundObj.Play(MonoSingleton<SoundManager>.Instance.tireScreechingClips.GetRandom(), MonoSingleton<SoundManager>.Instance.tireScreechingGroup);
		iTween.ValueTo(soundObj.gameObject, iTween.Hash("name", "ModularSoundOn", "from", soundObj.volume, "to", 1f, "time", transitionTime, "onupdate", "VolumeControl", "easetype", iTween.EaseType.easeOutSine));
    }

    public static void StopTireScreech(float transitionTime = 0.2f)
    {
        if(MonoSingleton<SoundManager>.Instance.tireScreeching == null) return;
        iTween.StopByName(MonoSingleton<SoundManager>.Instance.tireScreeching.gameObject, "ModularSoundOn");

        iTween.ValueTo(MonoSingleton<SoundManager>.Instance.tireScreeching.gameObject, iTween.Hash("name", "ModularSoundOff", "from", MonoSingleton<SoundManager>.Instance.tireScreeching.volume, "to", 0f, "time", transitionTime, "onupdate", "VolumeControl", "oncomplete", "Stop", "easetype", iTween.EaseType.easeOutSine));
    }

    public static void PlaySound(AudioTypes sound)
    {
        SoundObject soundObj  = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<SoundObject>(string.Empty);
        soundObj.transform.position = MonoSingleton<SoundManager>.Instance.transform.position;
        // The volume is reset because a pooled object may keep a level left by an earlier fade.
        soundObj.volume = 1;
        soundObj.Play(MonoSingleton<SoundManager>.Instance.clips[(int)sound], MonoSingleton<SoundManager>.Instance.groups[(int)sound]);
    }  
}
