/*
 * Plays a machine sound for each animation phase an animation area reports: start, forward,
 * backward, end and backward end. Awake retains the shared machine sound config and Start finds
 * the scene sound settings on the root object, both of which every play call uses.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSourcePool))]
public class EndAnimationSound : MonoBehaviour, IAnimationAreaListener
{
    private MachineSounds localSoundConfig;
    private SceneSounds sceneSounds;
    private AudioSourcePool audioSources;

    public void Awake()
    {
        localSoundConfig = SoundConfig.config.machine;
        // Paired with Release in OnDestroy, so the retain stays balanced over this component's
        // life.
        localSoundConfig.Retain();
        audioSources = GetComponent<AudioSourcePool>();
    }

    public void Start()
    {
        // Looked up in Start, not Awake, so sceneSounds is null until Start runs.
        sceneSounds = transform.root.GetComponent<SceneSounds>();
    }

    public void OnDestroy()
    {
        localSoundConfig.Release();
    }

    public virtual void StartAnimation()
    {
        // Each call asks this object's pool for a source to play on.
        SoundConfig.play(audioSources.GetIdle(), localSoundConfig.start, SoundPriority.Default, sceneSounds);
    }

    public virtual void ForwardAnimation()
    {
        SoundConfig.play(audioSources.GetIdle(), localSoundConfig.turnForward, SoundPriority.Default, sceneSounds);
    }

    public virtual void BackwardAnimation()
    {
        SoundConfig.play(audioSources.GetIdle(), localSoundConfig.turnBackward, SoundPriority.Default, sceneSounds);
    }

    public virtual void EndAnimation()
    {
        SoundConfig.play(audioSources.GetIdle(), localSoundConfig.end, SoundPriority.Default, sceneSounds);
    }

    public virtual void EndBackwardAnimation()
    {
        // The backward end plays the config's _return clip.
        SoundConfig.play(audioSources.GetIdle(), localSoundConfig._return, SoundPriority.Default, sceneSounds);
    }
}
