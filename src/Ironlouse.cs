/*
 * Monster that plays its own sounds for footsteps, ground impacts, folding, unfolding and turning.
 * Each sound takes an idle source from the AudioSourcePool on the same object. Awake retains the
 * ironlouse sound settings, which OnDestroy releases, and registers the receive, maintain and lose
 * charge sounds with the ChargeSoundEmitter.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[RequireComponent(typeof(Attractor))]
public class Ironlouse : Monster
{
    private IronlouseSounds localSoundConfig;

    private AudioSourcePool audioSources;

    public void stepSound()
    {
        // When every pooled source is busy, the step sound is skipped rather than queued or
        // cutting off another sound.
        if (!audioSources.Busy())
        {
            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.footsteps, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (!audioSources.Busy())
        {
            // Ground impacts use the impact priority, while the other sounds here use the
            // nearby-object priority.
            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.impactGround, SoundPriority.Impact(localTransform.position), sceneSounds);
        }
    }

    public override void OnAirborne()
    {
        if (!audioSources.Busy())
        {
            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.fold, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
        }
    }

    public override void OnUnfolding()
    {
        if (!audioSources.Busy())
        {
            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.unfold, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
        }
    }

    public override void OnTurning()
    {
        if (!audioSources.Busy())
        {
            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.turn, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
        }
    }

    public override void Awake()
    {
        base.Awake();
        // As in Grue, Retain here is matched by Release in OnDestroy.
        localSoundConfig = SoundConfig.config.ironlouse;
        localSoundConfig.Retain();
        // Fetched once here and used without a null check by every sound method, so the pool must
        // sit on this object.
        audioSources = GetComponent<AudioSourcePool>();
        // Also required on this object, since it is used immediately.
        ChargeSoundEmitter chargeSoundEmitter = GetComponent<ChargeSoundEmitter>();
        chargeSoundEmitter.AddChargeSoundTripple(localSoundConfig.receiveCharge, localSoundConfig.maintainCharge, localSoundConfig.looseCharge);
        chargeSoundEmitter.ActivateGroup(0);
    }

    public void OnDestroy()
    {
        localSoundConfig.Release();
    }
}
