using System;

using UnityEngine;

/// Interior of Nikolai and all his functionality.
[Serializable]
public class Nikolai : Predator {
    public static class NikolaiAnimations {
        [NonSerialized]
        private static AnimationSpace G = AnimationSpace.Grounded;
        
        [NonSerialized]
        public static Animation pull_lever = new Animation() {
            name = "pull_lever",
            space = G
        };
    }
    
    /// Setup Oleg sounds.
    public override void Awake() {
        base.Awake();
        
        // The sound config is shared, so each Retain here must be balanced by the Release in
        // OnDestroy.
        localSoundConfig = SoundConfig.config.oleg;
        localSoundConfig.Retain();
    }
    
    /// Config cleanup.
    public void OnDestroy() {
        localSoundConfig.Release();
    }
    
    /// <summary>
    /// Every index returns pull_lever.
    /// </summary>
    public override Animation ExtraOridnaryAnimation(int index) {
        // For now we have just one additional animation: pull the lever.
        return Nikolai.NikolaiAnimations.pull_lever;
    }
    
    /// User-side animation method.
    public void PullLever() {
        var self = this;
        // Index 0 is passed on, and ExtraOridnaryAnimation maps every index to pull_lever.
        self.extraordinaryAnimation(0);
    }
}
