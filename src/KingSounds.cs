/*
 * Bundles 25 sound groups into one serializable object and passes each lifecycle call on to every
 * one of them: 21 fade-able single groups, 3 multi-clip groups and 1 plain single group. Retain,
 * Release, PreloadPersistentSounds and Reset each call the method of the same name on all 25
 * fields, in declaration order. AllClipLinkRefs lazily chains together the clip references of the
 * same fields in the same order. No method checks a field for null, so one unassigned field throws
 * at its own call, after every field before it has already been handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Marks the class for serialization so that its group fields can be stored and restored with
/// whatever object holds a KingSounds.
/// </summary>
[Serializable]
public class KingSounds : ISoundGroup
{
    /// <summary>
    /// This field and the twenty after it, through crownMovingToSwipe, are all
    /// SoundGroupOneFadeAble, so they share the same Retain/Release/Preload/Reset/AllClipLinkRefs
    /// surface as the other group types.
    /// </summary>
    public SoundGroupOneFadeAble crownBeamBlast;
    public SoundGroupOneFadeAble crownBeamSwipe;
    public SoundGroupOneFadeAble kingDeath;
    public SoundGroupOneFadeAble kingFireCharge;
    public SoundGroupOneFadeAble kingFireMainBurst;
    public SoundGroupOneFadeAble kingEnergyAttackSpawn;
    public SoundGroupOneFadeAble kingEnergyAttackLoop;
    public SoundGroupOneFadeAble kingEnergyAttackDisperse;
    public SoundGroupOneFadeAble kingTeleportIn;
    public SoundGroupOneFadeAble kingTeleportOut;
    public SoundGroupOneFadeAble swordHitGround;
    public SoundGroupOneFadeAble runAttackLongEffect;
    public SoundGroupOneFadeAble blockStaffFullSound;
    public SoundGroupOneFadeAble spawnBubble;
    public SoundGroupOneFadeAble playerCaughtInBubble;
    public SoundGroupOneFadeAble doorClose;
    public SoundGroupOneFadeAble dying;
    public SoundGroupOneFadeAble crownLiftOff;
    public SoundGroupOneFadeAble crownStopMoving;
    public SoundGroupOneFadeAble crownStartMoving;
    public SoundGroupOneFadeAble crownMovingToSwipe;
    /// <summary>
    /// These three fields are SoundGroupMany rather than fade-able single groups; the five
    /// forwarding methods still treat them exactly like the others.
    /// </summary>
    public SoundGroupMany kingShout;
    public SoundGroupMany hitByStaffShout;
    public SoundGroupMany hitByStaffEffect;
    /// <summary>
    /// This is the only SoundGroupOne field, and it is handled last in every forwarding method.
    /// </summary>
    public SoundGroupOne gold;

    /// <summary>
    /// Calls Retain on each of the 25 groups in turn. A new field must be added here and in the
    /// four other methods, or this pass will skip it while the rest still run.
    /// </summary>
    public override void Retain()
    {
        crownBeamBlast.Retain();
        crownBeamSwipe.Retain();
        kingDeath.Retain();
        kingFireCharge.Retain();
        kingFireMainBurst.Retain();
        kingEnergyAttackSpawn.Retain();
        kingEnergyAttackLoop.Retain();
        kingEnergyAttackDisperse.Retain();
        kingTeleportIn.Retain();
        kingTeleportOut.Retain();
        swordHitGround.Retain();
        runAttackLongEffect.Retain();
        blockStaffFullSound.Retain();
        spawnBubble.Retain();
        playerCaughtInBubble.Retain();
        doorClose.Retain();
        dying.Retain();
        crownLiftOff.Retain();
        crownStopMoving.Retain();
        crownStartMoving.Retain();
        crownMovingToSwipe.Retain();
        kingShout.Retain();
        hitByStaffShout.Retain();
        hitByStaffEffect.Retain();
        gold.Retain();
    }

    /// <summary>
    /// Goes through the same 25 fields in the same order as Retain. If one group throws, the groups
    /// listed after it are never released.
    /// </summary>
    public override void Release()
    {
        crownBeamBlast.Release();
        crownBeamSwipe.Release();
        kingDeath.Release();
        kingFireCharge.Release();
        kingFireMainBurst.Release();
        kingEnergyAttackSpawn.Release();
        kingEnergyAttackLoop.Release();
        kingEnergyAttackDisperse.Release();
        kingTeleportIn.Release();
        kingTeleportOut.Release();
        swordHitGround.Release();
        runAttackLongEffect.Release();
        blockStaffFullSound.Release();
        spawnBubble.Release();
        playerCaughtInBubble.Release();
        doorClose.Release();
        dying.Release();
        crownLiftOff.Release();
        crownStopMoving.Release();
        crownStartMoving.Release();
        crownMovingToSwipe.Release();
        kingShout.Release();
        hitByStaffShout.Release();
        hitByStaffEffect.Release();
        gold.Release();
    }

    /// <summary>
    /// This is a plain public method, not an override, so calls made through an ISoundGroup
    /// reference do not reach it. Only code holding a KingSounds-typed reference can trigger the
    /// per-group preload.
    /// </summary>
    public void PreloadPersistentSounds()
    {
        // Each group's own PreloadPersistentSounds decides what it loads; this method only fixes
        // the order and makes sure every field is visited.
        crownBeamBlast.PreloadPersistentSounds();
        crownBeamSwipe.PreloadPersistentSounds();
        kingDeath.PreloadPersistentSounds();
        kingFireCharge.PreloadPersistentSounds();
        kingFireMainBurst.PreloadPersistentSounds();
        kingEnergyAttackSpawn.PreloadPersistentSounds();
        kingEnergyAttackLoop.PreloadPersistentSounds();
        kingEnergyAttackDisperse.PreloadPersistentSounds();
        kingTeleportIn.PreloadPersistentSounds();
        kingTeleportOut.PreloadPersistentSounds();
        swordHitGround.PreloadPersistentSounds();
        runAttackLongEffect.PreloadPersistentSounds();
        blockStaffFullSound.PreloadPersistentSounds();
        spawnBubble.PreloadPersistentSounds();
        playerCaughtInBubble.PreloadPersistentSounds();
        doorClose.PreloadPersistentSounds();
        dying.PreloadPersistentSounds();
        crownLiftOff.PreloadPersistentSounds();
        crownStopMoving.PreloadPersistentSounds();
        crownStartMoving.PreloadPersistentSounds();
        crownMovingToSwipe.PreloadPersistentSounds();
        kingShout.PreloadPersistentSounds();
        hitByStaffShout.PreloadPersistentSounds();
        hitByStaffEffect.PreloadPersistentSounds();
        gold.PreloadPersistentSounds();
    }

    /// <summary>
    /// Resets all 25 groups in declaration order. The last group reset is gold, so an exception in
    /// any earlier group leaves gold and every group after the failing one untouched.
    /// </summary>
    public override void Reset()
    {
        crownBeamBlast.Reset();
        crownBeamSwipe.Reset();
        kingDeath.Reset();
        kingFireCharge.Reset();
        kingFireMainBurst.Reset();
        kingEnergyAttackSpawn.Reset();
        kingEnergyAttackLoop.Reset();
        kingEnergyAttackDisperse.Reset();
        kingTeleportIn.Reset();
        kingTeleportOut.Reset();
        swordHitGround.Reset();
        runAttackLongEffect.Reset();
        blockStaffFullSound.Reset();
        spawnBubble.Reset();
        playerCaughtInBubble.Reset();
        doorClose.Reset();
        dying.Reset();
        crownLiftOff.Reset();
        crownStopMoving.Reset();
        crownStartMoving.Reset();
        crownMovingToSwipe.Reset();
        kingShout.Reset();
        hitByStaffShout.Reset();
        hitByStaffEffect.Reset();
        gold.Reset();
    }

    /// <summary>
    /// Written as an iterator, so none of the code below runs until a caller enumerates the result,
    /// and each group's AllClipLinkRefs is called only when the previous group's sequence is
    /// exhausted. A caller that stops early never touches the later groups. Items are not
    /// deduplicated, so a clip reference shared by two groups is yielded twice.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
    {
        // Order matters to callers that index or take the first items. For example, if
        // crownBeamBlast yields two refs and crownBeamSwipe yields one, those three come first, in
        // that order. A group that yields nothing adds nothing and the walk moves on.
        foreach (AudioClipLinkRef audioClipLinkRef in this.crownBeamBlast.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.crownBeamSwipe.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingDeath.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingFireCharge.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingFireMainBurst.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingEnergyAttackSpawn.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingEnergyAttackLoop.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingEnergyAttackDisperse.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingTeleportIn.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingTeleportOut.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.swordHitGround.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.runAttackLongEffect.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.blockStaffFullSound.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.spawnBubble.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.playerCaughtInBubble.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.doorClose.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.dying.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.crownLiftOff.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.crownStopMoving.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.crownStartMoving.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.crownMovingToSwipe.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        // From here on the three SoundGroupMany fields contribute their clips, followed by gold.
        // Their refs come after all 21 fade-able groups.
        foreach (AudioClipLinkRef audioClipLinkRef in this.kingShout.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.hitByStaffShout.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        foreach (AudioClipLinkRef audioClipLinkRef in this.hitByStaffEffect.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
        // This is the last group, so when its sequence ends the whole enumeration ends. Its refs
        // are always the tail of the combined sequence.
        foreach (AudioClipLinkRef audioClipLinkRef in this.gold.AllClipLinkRefs())
        {
            yield return audioClipLinkRef;
        }
    }
}
