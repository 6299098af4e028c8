/*
 * Two clip-reference groups. SoundGroupPolarized holds a positive and a negative reference and
 * applies each load call to both, positive first. SoundGroupTriPolarized adds a neutral reference
 * and overrides every load method and AllClipLinkRefs so that it is handled third. It inherits the
 * lease methods and Reset unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundGroupPolarized : SoundGroup, ResourceSoundGroup
{
    private int leaseCount = 0;

    [SerializeField]
    public AudioClipLinkRef positive_ref;

    [SerializeField]
    public AudioClipLinkRef negative_ref;

    public AudioClip positive { get => positive_ref.clip; set => positive_ref.clip = value; }
    public AudioClip negative { get => negative_ref.clip; set => negative_ref.clip = value; }

    public virtual void Retain() {}
    public virtual void Release() {}
    public virtual void Reset() { leaseCount = 0; }

    public virtual void Preload() {
        positive_ref.Preload();
        negative_ref.Preload();
    }

    public virtual void PreloadPersistentSounds() {
        positive_ref.PreloadIfPersistent();
        negative_ref.PreloadIfPersistent();
    }

    public virtual void Unload() {
        positive_ref.Unload();
        negative_ref.Unload();
    }
        
    /// <summary>
    /// Always yields two references, positive before negative.
    /// </summary>
    public virtual IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        yield return positive_ref;
        yield return negative_ref;
    }
}

/// <summary>
/// Shares the base's lease counter and Reset, because only the clip-handling members are
/// overridden.
/// </summary>
[Serializable]
public class SoundGroupTriPolarized : SoundGroupPolarized
{
    [SerializeField]
    public AudioClipLinkRef neutral_ref;

    public AudioClip neutral { get => neutral_ref.clip; set => neutral_ref.clip = value; }

    /// <summary>
    /// These overrides list positive and negative again instead of calling the base, so a reference
    /// added to the base must also be added here or tri-polarized groups will skip it.
    /// </summary>
    public override void Preload() {
        positive_ref.Preload();
        negative_ref.Preload();
        neutral_ref.Preload();
    }

    public override void PreloadPersistentSounds() {
        positive_ref.PreloadIfPersistent();
        negative_ref.PreloadIfPersistent();
        neutral_ref.PreloadIfPersistent();
    }

    public override void Unload() {
        positive_ref.Unload();
        negative_ref.Unload();
        neutral_ref.Unload();
    }
        
    /// <summary>
    /// Yields three references in the order positive, negative, neutral.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        yield return positive_ref;
        yield return negative_ref;
        yield return neutral_ref;
    }
}
