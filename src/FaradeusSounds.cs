/*
 * Bundles sixteen sound groups, fifteen single fade-able groups plus one many-clip group, so they
 * can be handled as one unit. Each lifecycle method (Retain, Release, PreloadPersistentSounds,
 * Reset) passes the same call to every field, in declaration order. AllClipLinkRefs joins each
 * group's clip references into one sequence in that same order. The class holds no state of its
 * own beyond these references, so any call order rules come from the groups themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity serializes the public fields of this plain class wherever it is a serialized field of a
/// Unity object, so the groups can be assigned in the inspector.
/// </summary>
[System.Serializable]
public class FaradeusSounds : ISoundGroup
{
    /// <summary>
    /// Every method below dereferences each of these fields with no null check. An unassigned group
    /// throws, and the groups after it in the list are not processed.
    /// </summary>
    public SoundGroupOneFadeAble beamSound;
    public SoundGroupOneFadeAble lightningSound;
    public SoundGroupOneFadeAble hitGroundSound;
    public SoundGroupOneFadeAble eggLaySound;
    public SoundGroupOneFadeAble flyDownSound;
    public SoundGroupOneFadeAble heartHitSound;
    public SoundGroupOneFadeAble heartChargeSound;
    public SoundGroupOneFadeAble peckCageSound;
    public SoundGroupOneFadeAble clawSound;
    public SoundGroupOneFadeAble painAfterLightningSound;
    public SoundGroupOneFadeAble startScreamSound;
    public SoundGroupOneFadeAble startClankSound;
    public SoundGroupOneFadeAble beamTravelSound;
    public SoundGroupOneFadeAble barriersOpen;
    public SoundGroupOneFadeAble finalHitGround;
    /// <summary>
    /// Unlike the fields above, this one is a many-clip group, but the class calls it through the
    /// same member names.
    /// </summary>
    public SoundGroupMany wingBeat;

    /// <summary>
    /// Forwards Retain to all sixteen groups, top to bottom. Adding a new field means adding it
    /// here and in each method below, or that group will be skipped.
    /// </summary>
    public override void Retain ()
    {
        beamSound.Retain ();
        lightningSound.Retain ();
        hitGroundSound.Retain ();
        eggLaySound.Retain ();
        flyDownSound.Retain ();
        heartHitSound.Retain ();
        heartChargeSound.Retain ();
        peckCageSound.Retain ();
        clawSound.Retain ();
        painAfterLightningSound.Retain ();
        startScreamSound.Retain ();
        startClankSound.Retain ();
        beamTravelSound.Retain ();
        barriersOpen.Retain ();
        finalHitGround.Retain ();
        wingBeat.Retain ();
    }

    /// <summary>
    /// Releases the groups in the same order they were retained, not in reverse.
    /// </summary>
    public override void Release ()
    {
        beamSound.Release ();
        lightningSound.Release ();
        hitGroundSound.Release ();
        eggLaySound.Release ();
        flyDownSound.Release ();
        heartHitSound.Release ();
        heartChargeSound.Release ();
        peckCageSound.Release ();
        clawSound.Release ();
        painAfterLightningSound.Release ();
        startScreamSound.Release ();
        startClankSound.Release ();
        beamTravelSound.Release ();
        barriersOpen.Release ();
        finalHitGround.Release ();
        wingBeat.Release ();
    }

    /// <summary>
    /// Not an override, unlike the other three lifecycle methods, so it is reachable only through a
    /// reference of this concrete type.
    /// </summary>
    public void PreloadPersistentSounds()
    {
        beamSound.PreloadPersistentSounds();
        lightningSound.PreloadPersistentSounds();
        hitGroundSound.PreloadPersistentSounds();
        eggLaySound.PreloadPersistentSounds();
        flyDownSound.PreloadPersistentSounds();
        heartHitSound.PreloadPersistentSounds();
        heartChargeSound.PreloadPersistentSounds();
        peckCageSound.PreloadPersistentSounds();
        clawSound.PreloadPersistentSounds();
        painAfterLightningSound.PreloadPersistentSounds();
        startScreamSound.PreloadPersistentSounds();
        startClankSound.PreloadPersistentSounds();
        beamTravelSound.PreloadPersistentSounds();
        barriersOpen.PreloadPersistentSounds();
        finalHitGround.PreloadPersistentSounds();
        wingBeat.PreloadPersistentSounds();
    }

    /// <summary>
    /// Resets each group in declaration order and does nothing else itself.
    /// </summary>
    public override void Reset ()
    {
        beamSound.Reset ();
        lightningSound.Reset ();
        hitGroundSound.Reset ();
        eggLaySound.Reset ();
        flyDownSound.Reset ();
        heartHitSound.Reset ();
        heartChargeSound.Reset ();
        peckCageSound.Reset ();
        clawSound.Reset ();
        painAfterLightningSound.Reset ();
        startScreamSound.Reset ();
        startClankSound.Reset ();
        beamTravelSound.Reset ();
        barriersOpen.Reset ();
        finalHitGround.Reset ();
        wingBeat.Reset ();
    }

    /// <summary>
    /// Runs lazily as an iterator: no group is queried until enumeration starts, and each group is
    /// queried only when the previous group's references are used up. Duplicate references across
    /// groups are yielded again, not filtered.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
    {
        foreach (AudioClipLinkRef clipRef in beamSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in lightningSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in hitGroundSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in eggLaySound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in flyDownSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in heartHitSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in heartChargeSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in peckCageSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in clawSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in painAfterLightningSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in startScreamSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in startClankSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in beamTravelSound.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in barriersOpen.AllClipLinkRefs()) {
            yield return clipRef;
        }
        foreach (AudioClipLinkRef clipRef in finalHitGround.AllClipLinkRefs()) {
            yield return clipRef;
        }
        // The many-clip group comes last, so its clips always follow all the single-group clips in
        // the sequence.
        foreach (AudioClipLinkRef clipRef in wingBeat.AllClipLinkRefs()) {
            yield return clipRef;
        }
        yield break;
    }
}
