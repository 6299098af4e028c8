/*
 * Defines the abstract contract shared by sounds and sound groups: Retain, Release, Reset and
 * AllClipLinkRefs. ISound supplies no-op lifecycle methods and a helper that returns an empty
 * clip-ref sequence, leaving AllClipLinkRefs to subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public abstract class ISound : ISoundContainer {
    /// <summary>
    /// Each call builds a new EmptyIteratorType. Its enumerator's MoveNext returns false at once,
    /// so a foreach over it yields nothing.
    /// </summary>
    protected IEnumerable<AudioClipLinkRef> EmptyIterator() => new ISound.EmptyIteratorType();
    public override void Retain() {
    }
    public override void Release() {
    }
    public override void Reset() {
    }
    public abstract override IEnumerable<AudioClipLinkRef> AllClipLinkRefs();
    [System.Serializable]
    internal sealed class EmptyIteratorType : Boo.Lang.GenericGenerator<AudioClipLinkRef> {
        public EmptyIteratorType() { }
        public override System.Collections.Generic.IEnumerator<AudioClipLinkRef> GetEnumerator() => new ISound.EmptyIteratorType.EmptyIteratorTypeEnumerator(this);
        [System.Serializable]
        public class EmptyIteratorTypeEnumerator : Boo.Lang.GenericGeneratorEnumerator<AudioClipLinkRef>, System.Collections.IEnumerator {
            public EmptyIteratorTypeEnumerator(EmptyIteratorType enclosing) {
            }
            public override bool MoveNext() {
                bool _returnValue = false;
                return _returnValue;
            }
        }
    }
}
public abstract class ISoundContainer {
    public abstract void Retain();
    public abstract void Release();
    public abstract void Reset();
    public abstract IEnumerable<AudioClipLinkRef> AllClipLinkRefs();
}
/// <summary>
/// Adds no members; it only marks containers as groups.
/// </summary>
public abstract class ISoundGroup : ISoundContainer {
}
