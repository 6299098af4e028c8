using System;

using UnityEngine;

/// Class that handles animating/checking the animation of a Monster
[Serializable]
public class MonsterAnimationController : MonoBehaviour {
    
    /// Instance of animation container
    protected exSpriteAnimation animations;
    
    /// Instance of sprite that is animated
    protected exSprite sprite;
    
    /// Collect animation instance and sprite
    public virtual void Awake() {
        // Both components must sit on the same GameObject; every other method here dereferences
        // them without a null check.
        animations = GetComponent<exSpriteAnimation>();
        sprite = GetComponent<exSprite>();
    }
    
    /// Play given animation
    public virtual void Play(MonsterAnimation animation) { animations.Play(animation.name); }
    
    /// This is a shortcut to force the first frame of the walk animation.
    public virtual void ForceWalk() {
        // Only frame 0 of the walk clip is shown, so the sprite changes without the animation
        // container starting playback.
        exSpriteAnimClip.FrameInfo i = animations.GetAnimation(MonsterAnimations.walk.name).clip.frameInfos[0];
        // The false argument is passed straight through to exSprite.SetSprite.
        sprite.SetSprite(i.atlas, i.index, false);
    }
    
    /// Get length of given animation
    public float Length(MonsterAnimation animation) { return animations.GetAnimation(animation.name).length; }
    
    /// On resume (i.e. becomes active again), resume the animation container.
    public void OnEnable() {
        // OnEnable can run before Awake has assigned the field, so the component and its animation
        // must exist when the object is enabled.
        animations.Resume();
    }
}

/// Class describing Monster animations
[Serializable]
public class MonsterAnimations {
    /// Turn around animation
    [NonSerialized] public static MonsterAnimation turn = new MonsterAnimation() { name = "turn" };
    /// Walk cycle animation
    [NonSerialized] public static MonsterAnimation walk = new MonsterAnimation() { name = "walk" };
    /// Clamped on player.
    [NonSerialized] public static MonsterAnimation clamped = new MonsterAnimation() { name = "clamped" };
    /// Wings stretch.
    [NonSerialized] public static MonsterAnimation unfold = new MonsterAnimation() { name = "unfold" };
    /// Wings fold.
    [NonSerialized] public static MonsterAnimation fold = new MonsterAnimation() { name = "fold" };
}
