/*
 * Plays the machine tick sound over and over while an animation area runs. Each tick goes to an
 * idle pooled source, then waits staticDelta plus up to randomDelta seconds. StartAnimation starts
 * a single loop, and either end-of-animation callback stops it. The machine sound config is
 * retained in Awake and released in OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSourcePool))]
public class TickLooper : MonoBehaviour, IAnimationAreaListener
{
    public float staticDelta;
    public float randomDelta;
    private MachineSounds localSoundConfig;
    private SceneSounds sceneSounds;
    private AudioSourcePool audioSources;
    private bool looping = false;

    public void Awake()
    {
        localSoundConfig = SoundConfig.config.machine;
        localSoundConfig.Retain();
        audioSources = GetComponent<AudioSourcePool>();
    }

    public void Start()
    {
        sceneSounds = transform.root.GetComponent<SceneSounds>();
    }

    public void OnDestroy()
    {
        localSoundConfig.Release();
    }

    public void StartAnimation()
    {
        if (!looping)
        {
            looping = true;
            StartCoroutine(Loop());
        }
    }

    public void ForwardAnimation()
    {
    }

    public void BackwardAnimation()
    {
    }

    public void EndAnimation()
    {
        Stop();
    }

    public void EndBackwardAnimation()
    {
        Stop();
    }

    public void Stop()
    {
        looping = false;
        // StopAllCoroutines also ends any other coroutine on this component. looping is cleared so
        // that the next StartAnimation can start a new loop.
        StopAllCoroutines();
    }

    public IEnumerator Loop()
    {
        while (true)
        {
            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.tick, SoundPriority.Default, sceneSounds);
            yield return new WaitForSeconds(staticDelta + UnityEngine.Random.value * randomDelta);
        }
    }
}
