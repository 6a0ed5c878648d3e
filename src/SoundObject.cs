/*
 * A pooled wrapper around this object's AudioSource. Play sets the clip and mixer group, starts
 * playback and starts a coroutine that checks each frame until the source stops, then returns the
 * object to the pool with Deactivate. Stop ends playback early, and the same coroutine then picks
 * that up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using GarnoNo;

public class SoundObject : PoolableObject {

    public AudioClip Clip{
        set{
            source.clip = value;
        }
        get{
            return source.clip;
        }
    }

    public AudioMixerGroup Group{
        set{
            source.outputAudioMixerGroup = value;
        }
        get{
            return source.outputAudioMixerGroup;
        }
    }

    public float volume{
        get{
            return source.volume;
        }
        set{
            source.volume = value;
        }
    }

    private AudioSource _source;
    private AudioSource source
    {
        get
        {
            // The AudioSource is looked up once, on first use, and then cached.
            if (_source == null)
                _source = GetComponent<AudioSource>();
            return _source;
        }
    }

    public void Play(AudioClip clip, AudioMixerGroup group)
    {
        Clip = clip;
        Group = group;
        source.Play();
        StartCoroutine(CleanupRoutine());
    }

    public void Stop()
    {
        source.Stop();
    }

    private IEnumerator CleanupRoutine()
    {
        yield return null;
        while(source.isPlaying)
            yield return null;
        Deactivate();
    }

    public override void CleanUp()
    {
    }

    public override void Init()
    {
    }

    /// <summary>
    /// Called by name from the onupdate of SoundManager's volume fades.
    /// </summary>
    public void VolumeControl(float val)
    {
        volume = val;
    }
}
