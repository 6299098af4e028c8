/*
 * Holds an array of clip link references. Preload, persistent preload and unload are applied to
 * each entry in array order, and an indexer gives direct access to each entry's clip.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class SoundGroupMany : SoundGroup, ResourceSoundGroup
{
    private int leaseCount = 0;

    [SerializeField]
    public AudioClipLinkRef[] sound_ref;

    /// <summary>
    /// Not written by serialization, so after loading it keeps its starting value of -1.
    /// </summary>
    [NonSerialized]
    public int current = -1;

    [IndexerName("sound")]
    public AudioClip this[int index] {
        // Negative indices count from the end: with 4 entries, index -1 maps to 3 and -4 maps to
        // 0, while -5 or 4 still throw.
        get { return sound_ref[index < 0 ? index + sound_ref.Length : index].clip; }
        set { sound_ref[index < 0 ? index + sound_ref.Length : index].clip = value; }
    }

    public int sound_Length() => this.sound_ref.Length;

    public virtual void Retain() {}
    public virtual void Release() {}
    /// <summary>
    /// Only the lease counter is cleared; current and any loaded clips are left as they are.
    /// </summary>
    public virtual void Reset() { leaseCount = 0; }

    public virtual void Preload() {
        foreach (var link in sound_ref) link.Preload();
    }

    public virtual void PreloadPersistentSounds() {
        foreach (var link in sound_ref) link.PreloadIfPersistent();
    }

    public virtual void Unload() {
        foreach (var link in sound_ref) link.Unload();
    }
        
    public virtual IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        for (int i = 0; i < sound_ref.Length; i++) {
            yield return sound_ref[i];
        }
    }
}
