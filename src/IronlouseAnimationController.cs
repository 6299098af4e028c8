/*
 * Plays each monster animation in the variant that matches the Attractor's charge. It listens to
 * that Attractor, so a charge change or reset restarts the current animation under the new variant
 * at the same playback time.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class IronlouseAnimationController : MonsterAnimationController, IAttractorListener
{
    private Attractor attractor;

    private MonsterAnimation currentAnimation;

    public override void Awake()
    {
        base.Awake();
        attractor = GetComponent<Attractor>();
        attractor.AddListener(this);
    }

    public override void Play(MonsterAnimation a)
    {
        currentAnimation = a;
        animations.Play(SuffixedAnimationName(a));
    }

    public override void ForceWalk()
    {
        currentAnimation = MonsterAnimations.walk;
        // Shows the first frame of the charge-specific walk clip directly instead of playing the
        // clip.
        exSpriteAnimClip.FrameInfo frameInfo = animations.GetAnimation(SuffixedAnimationName(MonsterAnimations.walk)).clip.frameInfos[0];
        sprite.SetSprite(frameInfo.atlas, frameInfo.index, false);
    }

    public string SuffixedAnimationName(MonsterAnimation a)
    {
        // Example: walk with a negative charge gives "walk_negative"; any charge other than
        // negative or neutral falls back to "_positive".
        switch (attractor.charge)
        {
            case Charge.Negative:
                return RuntimeServices.op_Addition(a.name, "_negative");
            case Charge.Neutral:
                return RuntimeServices.op_Addition(a.name, "_neutral");
            default:
                return RuntimeServices.op_Addition(a.name, "_positive");
        }
    }

    public void UpdateCurrentAnimation()
    {
        string name = SuffixedAnimationName(currentAnimation);
        exSpriteAnimState currentState = animations.GetCurrentAnimation();
        // With no current animation state, nothing is played here.
        if (currentState != null) animations.Play(name, currentState.time);
    }

    public void OnChargeChange(Charge _old, Charge _new)
    {
        UpdateCurrentAnimation();
    }

    public void OnChargeReset(Charge a)
    {
        UpdateCurrentAnimation();
    }

    /// <summary>
    /// Chargeability does not affect the animation names, so it is ignored.
    /// </summary>
    public void OnChargeableChange(bool a)
    {
    }
}
