/*
 * Fadeable counterpart of the single-clip group: one clip reference receives every load call,
 * backs the sound property and is the only item AllClipLinkRefs yields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundGroupOneFadeAble : SoundGroupFadeAble, ResourceSoundGroup
{
    private int leaseCount = 0;

    [SerializeField]
    public AudioClipLinkRef sound_ref;

    public AudioClip sound { get => sound_ref.clip; set => sound_ref.clip = value; }

    public virtual void Retain() {}
    public virtual void Release() {}
    /// <summary>
    /// Resets just the lease counter; the loaded clip is unaffected.
    /// </summary>
    public virtual void Reset() { leaseCount = 0; }

    public virtual void Preload() => sound_ref.Preload();
    public virtual void PreloadPersistentSounds() => sound_ref.PreloadIfPersistent();
    public virtual void Unload() => sound_ref.Unload();

    public virtual IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        yield return sound_ref;
    }
}
