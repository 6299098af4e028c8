/// <summary>
/// Groups a game's sounds into four serializable sets (magnet fly, flower, menu, map), each holding
/// child sound groups as public fields. Each set forwards Retain, Release, PreloadPersistentSounds
/// and Reset to its children in field order, and AllClipLinkRefs chains the children's clip
/// references lazily in that same order. The sets keep no state of their own, so every effect of a
/// call comes from the child groups. A null child field throws NullReferenceException on the first
/// forwarded call.
/// </summary>
[System.Serializable]
public class MagnetFlySounds : ISoundGroup {

    /// <summary>
    /// The only child of this set, so every call here reaches exactly one group.
    /// </summary>
    public SoundGroupMany buzzing;
    
    public override void Retain () {
        buzzing.Retain();
    }
    
    public override void Release () {
        buzzing.Release();
    }
    
    /// <summary>
    /// Declared without override, unlike Retain, Release, Reset and AllClipLinkRefs, so it is a
    /// plain public method of this class.
    /// </summary>
    public void PreloadPersistentSounds () {
        buzzing.PreloadPersistentSounds();
    }
    
    public override void Reset () {
        buzzing.Reset();
    }
    
    /// <summary>
    /// An iterator: nothing runs until the result is enumerated, and each new enumeration asks the
    /// child for its refs again.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<AudioClipLinkRef>AllClipLinkRefs () {
        foreach ( AudioClipLinkRef r in buzzing.AllClipLinkRefs() ) {
            yield return r;
        }
    }
}
/// <summary>
/// Both children are polarized groups; every call reaches idleCharge first, then deliverCharge.
/// </summary>
[System.Serializable]
public class FlowerSounds : ISoundGroup {

    public SoundGroupPolarized idleCharge;
    
    public SoundGroupPolarized deliverCharge;
    
    public override void Retain () {
        idleCharge.Retain();
        deliverCharge.Retain();
    }
    
    public override void Release () {
        idleCharge.Release();
        deliverCharge.Release();
    }
    
    public void PreloadPersistentSounds () {
        idleCharge.PreloadPersistentSounds();
        deliverCharge.PreloadPersistentSounds();
    }
    
    public override void Reset () {
        idleCharge.Reset();
        deliverCharge.Reset();
    }
    
    /// <summary>
    /// Refs are chained with no de-duplication: if both children hold the same ref, it is yielded
    /// twice.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<AudioClipLinkRef>AllClipLinkRefs () {
        foreach ( AudioClipLinkRef r in idleCharge.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in deliverCharge.AllClipLinkRefs() ) {
            yield return r;
        }
    }
}
/// <summary>
/// Six single-sound groups for menu interactions, forwarded to in the order they are declared.
/// </summary>
[System.Serializable]
public class MenuSounds : ISoundGroup {

    public SoundGroupOne hoverOn;
    
    public SoundGroupOne hoverOff;
    
    public SoundGroupOne clicked;
    
    public SoundGroupOne back;
    
    public SoundGroupOne flippedIn;
    
    public SoundGroupOne flippedOut;
    
    /// <summary>
    /// Calls run one after another with no catching, so if one child throws, the children after it
    /// are not retained.
    /// </summary>
    public override void Retain () {
        hoverOn.Retain();
        hoverOff.Retain();
        clicked.Retain();
        back.Retain();
        flippedIn.Retain();
        flippedOut.Retain();
    }
    
    public override void Release () {
        hoverOn.Release();
        hoverOff.Release();
        clicked.Release();
        back.Release();
        flippedIn.Release();
        flippedOut.Release();
    }
    
    public void PreloadPersistentSounds () {
        hoverOn.PreloadPersistentSounds();
        hoverOff.PreloadPersistentSounds();
        clicked.PreloadPersistentSounds();
        back.PreloadPersistentSounds();
        flippedIn.PreloadPersistentSounds();
        flippedOut.PreloadPersistentSounds();
    }
    
    public override void Reset () {
        hoverOn.Reset();
        hoverOff.Reset();
        clicked.Reset();
        back.Reset();
        flippedIn.Reset();
        flippedOut.Reset();
    }
    
    /// <summary>
    /// Output order follows field order. Example: if hoverOn yields 2 refs, clicked yields 1 and
    /// the rest yield none, enumeration gives hoverOn's 2 refs and then clicked's 1, for 3 in
    /// total.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<AudioClipLinkRef>AllClipLinkRefs () {
        foreach ( AudioClipLinkRef r in hoverOn.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in hoverOff.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in clicked.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in back.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in flippedIn.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in flippedOut.AllClipLinkRefs() ) {
            yield return r;
        }
    }
}
/// <summary>
/// Eight single-sound groups, one for each of the four directions and one for each direction's
/// too-far case.
/// </summary>
[System.Serializable]
public class MapSounds : ISoundGroup {

    public SoundGroupOne left;
    
    public SoundGroupOne right;
    
    public SoundGroupOne up;
    
    public SoundGroupOne down;
    
    /// <summary>
    /// The too-far groups are separate children, so they are retained, released, preloaded and
    /// reset on their own, after all four plain directions.
    /// </summary>
    public SoundGroupOne leftTooFar;
    
    public SoundGroupOne rightTooFar;
    
    public SoundGroupOne upTooFar;
    
    public SoundGroupOne downTooFar;
    
    /// <summary>
    /// All eight children are retained in field order: the four directions, then the four too-far
    /// groups.
    /// </summary>
    public override void Retain () {
        left.Retain();
        right.Retain();
        up.Retain();
        down.Retain();
        leftTooFar.Retain();
        rightTooFar.Retain();
        upTooFar.Retain();
        downTooFar.Retain();
    }
    
    public override void Release () {
        left.Release();
        right.Release();
        up.Release();
        down.Release();
        leftTooFar.Release();
        rightTooFar.Release();
        upTooFar.Release();
        downTooFar.Release();
    }
    
    public void PreloadPersistentSounds () {
        left.PreloadPersistentSounds();
        right.PreloadPersistentSounds();
        up.PreloadPersistentSounds();
        down.PreloadPersistentSounds();
        leftTooFar.PreloadPersistentSounds();
        rightTooFar.PreloadPersistentSounds();
        upTooFar.PreloadPersistentSounds();
        downTooFar.PreloadPersistentSounds();
    }
    
    public override void Reset () {
        left.Reset();
        right.Reset();
        up.Reset();
        down.Reset();
        leftTooFar.Reset();
        rightTooFar.Reset();
        upTooFar.Reset();
        downTooFar.Reset();
    }
    
    /// <summary>
    /// Yields the refs of all eight children in field order, so callers that count or walk refs see
    /// the direction groups before the too-far groups.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<AudioClipLinkRef>AllClipLinkRefs () {
        foreach ( AudioClipLinkRef r in left.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in right.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in up.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in down.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in leftTooFar.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in rightTooFar.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in upTooFar.AllClipLinkRefs() ) {
            yield return r;
        }
        foreach ( AudioClipLinkRef r in downTooFar.AllClipLinkRefs() ) {
            yield return r;
        }
    }
}
