/*
 * Bundles four sound groups for one object (open, trigger, explode and a fadeable move cycle) and
 * passes each lifecycle call on to all four in that fixed order. Retain, Release,
 * PreloadPersistentSounds and Reset each forward to the matching method of every group.
 * AllClipLinkRefs joins their clip references into one sequence in the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FaradeusEggSounds : ISoundGroup
{
    public SoundGroupOne open;
    public SoundGroupOne trigger;
    public SoundGroupOne explode;
    public SoundGroupOneFadeAble eggMoveCycle;

    public override void Retain() {
        open.Retain();
        trigger.Retain();
        explode.Retain();
        eggMoveCycle.Retain();
    }

    public override void Release() {
        open.Release();
        trigger.Release();
        explode.Release();
        eggMoveCycle.Release();
    }

    public void PreloadPersistentSounds() {
        open.PreloadPersistentSounds();
        trigger.PreloadPersistentSounds();
        explode.PreloadPersistentSounds();
        eggMoveCycle.PreloadPersistentSounds();
    }

    public override void Reset() {
        open.Reset();
        trigger.Reset();
        explode.Reset();
        eggMoveCycle.Reset();
    }
        
    /// <summary>
    /// As an iterator this reads nothing until enumerated; open's references come first and
    /// eggMoveCycle's last.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        foreach (AudioClipLinkRef clipref in open.AllClipLinkRefs()) yield return clipref;
        foreach (AudioClipLinkRef clipref in trigger.AllClipLinkRefs()) yield return clipref;
        foreach (AudioClipLinkRef clipref in explode.AllClipLinkRefs()) yield return clipref;
        foreach (AudioClipLinkRef clipref in eggMoveCycle.AllClipLinkRefs()) yield return clipref;
    }
}
