/*
 * Gathers the player's sound groups into one serializable object and passes each lifecycle call on
 * to them. Each of the five methods walks the same 36 fields in declaration order and calls the
 * method of the same name on every one. The class holds no state of its own beyond those
 * references. AllClipLinkRefs joins the clip references of all groups into one lazy sequence.
 * Callers decide when to call Retain, Release, Reset and PreloadPersistentSounds; nothing here
 * enforces pairing or order between them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
/// <summary>
/// Marked serializable so Unity can store these public fields as part of whatever serialized object
/// holds a PlayerSounds.
/// </summary>
[System.Serializable]
public class PlayerSounds : ISoundGroup {
    /// <summary>
    /// Ten SoundGroupPolarized fields: the punch hit, plus start, maintain and loose stages for the
    /// suit, forced and staff variants. Every method below reaches these first, in this order.
    /// </summary>
    public SoundGroupPolarized punchHitCharge;
    public SoundGroupPolarized suitStartCharge;
    public SoundGroupPolarized suitMaintainCharge;
    public SoundGroupPolarized suitLooseCharge;
    public SoundGroupPolarized forcedStartCharge;
    public SoundGroupPolarized forcedMaintainCharge;
    public SoundGroupPolarized forcedLooseCharge;
    public SoundGroupPolarized staffStartCharge;
    public SoundGroupPolarized staffMaintainCharge;
    public SoundGroupPolarized staffLooseCharge;
    /// <summary>
    /// Three SoundGroupTriPolarized fields, one per punch direction as named. Every forwarding
    /// method visits them right after the polarized groups.
    /// </summary>
    public SoundGroupTriPolarized punchUp;
    public SoundGroupTriPolarized punchForward;
    public SoundGroupTriPolarized punchDown;
    /// <summary>
    /// Fourteen SoundGroupMany fields for blink, footsteps, handsteps, jumps and landings.
    /// </summary>
    public SoundGroupMany blink;
    public SoundGroupMany footstepsGround;
    public SoundGroupMany footstepsRainy;
    public SoundGroupMany footstepsWallStone;
    public SoundGroupMany footstepsWallIvy;
    public SoundGroupMany handsteps;
    public SoundGroupMany jumpGround;
    public SoundGroupMany jumpLedge;
    public SoundGroupMany jumpWall;
    public SoundGroupMany landGround;
    public SoundGroupMany landWall;
    public SoundGroupMany landCeiling;
    public SoundGroupMany landLedgeAir;
    public SoundGroupMany landLedgeWall;
    /// <summary>
    /// Nine SoundGroupOne fields close the list. Teleportation is the last field, so it is the last
    /// group each method reaches.
    /// </summary>
    public SoundGroupOne climbLedge;
    public SoundGroupOne suitOn;
    public SoundGroupOne suitOff;
    public SoundGroupOne woosh;
    public SoundGroupOne endscene_wear_crown;
    public SoundGroupOne endscene_victory_fist;
    public SoundGroupOne endscene_teleport;
    public SoundGroupOne endscene_crown_toss;
    public SoundGroupOne teleportation;
    /// <summary>
    /// Forwards Retain to every group in declaration order. There is no null check, so an
    /// unassigned field throws NullReferenceException at that call. The groups after it are then
    /// not reached, leaving earlier groups retained and later ones not.
    /// </summary>
    public override void Retain() {
        // punchHitCharge comes first here and in every other method, so it is handled before any
        // other group.
        this.punchHitCharge.Retain();
        this.suitStartCharge.Retain();
        this.suitMaintainCharge.Retain();
        this.suitLooseCharge.Retain();
        this.forcedStartCharge.Retain();
        this.forcedMaintainCharge.Retain();
        this.forcedLooseCharge.Retain();
        this.staffStartCharge.Retain();
        this.staffMaintainCharge.Retain();
        this.staffLooseCharge.Retain();
        this.punchUp.Retain();
        this.punchForward.Retain();
        this.punchDown.Retain();
        this.blink.Retain();
        this.footstepsGround.Retain();
        this.footstepsRainy.Retain();
        this.footstepsWallStone.Retain();
        this.footstepsWallIvy.Retain();
        this.handsteps.Retain();
        this.jumpGround.Retain();
        this.jumpLedge.Retain();
        this.jumpWall.Retain();
        this.landGround.Retain();
        this.landWall.Retain();
        this.landCeiling.Retain();
        this.landLedgeAir.Retain();
        this.landLedgeWall.Retain();
        this.climbLedge.Retain();
        this.suitOn.Retain();
        this.suitOff.Retain();
        this.woosh.Retain();
        this.endscene_wear_crown.Retain();
        this.endscene_victory_fist.Retain();
        this.endscene_teleport.Retain();
        this.endscene_crown_toss.Retain();
        this.teleportation.Retain();
    }
    /// <summary>
    /// Forwards Release in the same order Retain uses, not the reverse. A group added as a field
    /// must be added here as well as in Retain, or it would be retained without a matching release.
    /// </summary>
    public override void Release() {
        this.punchHitCharge.Release();
        this.suitStartCharge.Release();
        this.suitMaintainCharge.Release();
        this.suitLooseCharge.Release();
        this.forcedStartCharge.Release();
        this.forcedMaintainCharge.Release();
        this.forcedLooseCharge.Release();
        this.staffStartCharge.Release();
        this.staffMaintainCharge.Release();
        this.staffLooseCharge.Release();
        this.punchUp.Release();
        this.punchForward.Release();
        this.punchDown.Release();
        this.blink.Release();
        this.footstepsGround.Release();
        this.footstepsRainy.Release();
        this.footstepsWallStone.Release();
        this.footstepsWallIvy.Release();
        this.handsteps.Release();
        this.jumpGround.Release();
        this.jumpLedge.Release();
        this.jumpWall.Release();
        this.landGround.Release();
        this.landWall.Release();
        this.landCeiling.Release();
        this.landLedgeAir.Release();
        this.landLedgeWall.Release();
        this.climbLedge.Release();
        this.suitOn.Release();
        this.suitOff.Release();
        this.woosh.Release();
        this.endscene_wear_crown.Release();
        this.endscene_victory_fist.Release();
        this.endscene_teleport.Release();
        this.endscene_crown_toss.Release();
        this.teleportation.Release();
    }
    /// <summary>
    /// Unlike the others, this is not an override of ISoundContainer but a plain public method. It
    /// calls PreloadPersistentSounds on each group, so every group type used above must offer that
    /// method. It uses the same order as Retain and has the same lack of null checks.
    /// </summary>
    public void PreloadPersistentSounds() {
        this.punchHitCharge.PreloadPersistentSounds();
        this.suitStartCharge.PreloadPersistentSounds();
        this.suitMaintainCharge.PreloadPersistentSounds();
        this.suitLooseCharge.PreloadPersistentSounds();
        this.forcedStartCharge.PreloadPersistentSounds();
        this.forcedMaintainCharge.PreloadPersistentSounds();
        this.forcedLooseCharge.PreloadPersistentSounds();
        this.staffStartCharge.PreloadPersistentSounds();
        this.staffMaintainCharge.PreloadPersistentSounds();
        this.staffLooseCharge.PreloadPersistentSounds();
        this.punchUp.PreloadPersistentSounds();
        this.punchForward.PreloadPersistentSounds();
        this.punchDown.PreloadPersistentSounds();
        this.blink.PreloadPersistentSounds();
        this.footstepsGround.PreloadPersistentSounds();
        this.footstepsRainy.PreloadPersistentSounds();
        this.footstepsWallStone.PreloadPersistentSounds();
        this.footstepsWallIvy.PreloadPersistentSounds();
        this.handsteps.PreloadPersistentSounds();
        this.jumpGround.PreloadPersistentSounds();
        this.jumpLedge.PreloadPersistentSounds();
        this.jumpWall.PreloadPersistentSounds();
        this.landGround.PreloadPersistentSounds();
        this.landWall.PreloadPersistentSounds();
        this.landCeiling.PreloadPersistentSounds();
        this.landLedgeAir.PreloadPersistentSounds();
        this.landLedgeWall.PreloadPersistentSounds();
        this.climbLedge.PreloadPersistentSounds();
        this.suitOn.PreloadPersistentSounds();
        this.suitOff.PreloadPersistentSounds();
        this.woosh.PreloadPersistentSounds();
        this.endscene_wear_crown.PreloadPersistentSounds();
        this.endscene_victory_fist.PreloadPersistentSounds();
        this.endscene_teleport.PreloadPersistentSounds();
        this.endscene_crown_toss.PreloadPersistentSounds();
        this.teleportation.PreloadPersistentSounds();
    }
    /// <summary>
    /// Passes Reset to each group in declaration order. This class keeps no fields beyond the
    /// groups, so it has nothing of its own to clear.
    /// </summary>
    public override void Reset() {
        this.punchHitCharge.Reset();
        this.suitStartCharge.Reset();
        this.suitMaintainCharge.Reset();
        this.suitLooseCharge.Reset();
        this.forcedStartCharge.Reset();
        this.forcedMaintainCharge.Reset();
        this.forcedLooseCharge.Reset();
        this.staffStartCharge.Reset();
        this.staffMaintainCharge.Reset();
        this.staffLooseCharge.Reset();
        this.punchUp.Reset();
        this.punchForward.Reset();
        this.punchDown.Reset();
        this.blink.Reset();
        this.footstepsGround.Reset();
        this.footstepsRainy.Reset();
        this.footstepsWallStone.Reset();
        this.footstepsWallIvy.Reset();
        this.handsteps.Reset();
        this.jumpGround.Reset();
        this.jumpLedge.Reset();
        this.jumpWall.Reset();
        this.landGround.Reset();
        this.landWall.Reset();
        this.landCeiling.Reset();
        this.landLedgeAir.Reset();
        this.landLedgeWall.Reset();
        this.climbLedge.Reset();
        this.suitOn.Reset();
        this.suitOff.Reset();
        this.woosh.Reset();
        this.endscene_wear_crown.Reset();
        this.endscene_victory_fist.Reset();
        this.endscene_teleport.Reset();
        this.endscene_crown_toss.Reset();
        this.teleportation.Reset();
    }
    /// <summary>
    /// An iterator: no group is touched until the caller starts enumerating, and each group's
    /// AllClipLinkRefs is enumerated only after the previous one is exhausted. The result is the
    /// groups' sequences joined in declaration order, with duplicates kept. For example, if
    /// punchHitCharge yields two refs and suitStartCharge yields one, the first three items are
    /// those two and then that one. Stopping early leaves later groups unvisited.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        // Each loop passes one group's refs through unchanged. A group with an empty sequence
        // contributes nothing, and enumeration moves on to the next loop.
        foreach (AudioClipLinkRef clipsRef in this.punchHitCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.suitStartCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.suitMaintainCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.suitLooseCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.forcedStartCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.forcedMaintainCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.forcedLooseCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.staffStartCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.staffMaintainCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.staffLooseCharge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.punchUp.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.punchForward.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.punchDown.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.blink.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.footstepsGround.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.footstepsRainy.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.footstepsWallStone.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.footstepsWallIvy.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.handsteps.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.jumpGround.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.jumpLedge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.jumpWall.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.landGround.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.landWall.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.landCeiling.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.landLedgeAir.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.landLedgeWall.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.climbLedge.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.suitOn.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.suitOff.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.woosh.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.endscene_wear_crown.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.endscene_victory_fist.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.endscene_teleport.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        foreach (AudioClipLinkRef clipsRef in this.endscene_crown_toss.AllClipLinkRefs()) {
            yield return clipsRef;
        }
        // Last group; after its refs the sequence ends, so a group left out of this method gives
        // callers no clip refs.
        foreach (AudioClipLinkRef clipsRef in this.teleportation.AllClipLinkRefs()) {
            yield return clipsRef;
        }
    }
}
