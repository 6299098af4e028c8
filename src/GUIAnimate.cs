/*
 * Drives a legacy Animation clip by hand from unscaled real time, so it advances even when
 * Time.timeScale is zero. The Play methods pick a clip, set its speed to zero and enable it;
 * Update measures the real delta, and AnimationUpdate moves an accumulated time up or down and
 * writes normalizedTime directly. When the accumulator reaches the clip length, or zero in
 * reverse, the state is sampled and disabled, and the matching completion callback runs. The
 * Important variants cut off a running clip first and fire its completion; the plain variants
 * ignore requests while a clip plays.
 */
using System;
using UnityEngine;
[Serializable]
[RequireComponent(typeof(Animation))]
public class GUIAnimate : MonoBehaviour
{
    /// <summary>
    /// Real time of the previous Update, reset in OnEnable so that time spent disabled is not
    /// added.
    /// </summary>
    private float _timeAtLastFrame;
    /// <summary>
    /// Unscaled seconds between the last two Updates, consumed by AnimationUpdate.
    /// </summary>
    private float deltaTime;
    private bool turnOffNextTurn;
    /// <summary>
    /// State of the clip being driven; a Play call with an unknown name leaves it null.
    /// </summary>
    private AnimationState _currState;
    /// <summary>
    /// Playback direction; the constructor sets Standard, which is also the enum's zero value.
    /// </summary>
    private AnimationMode _currMode;
    /// <summary>
    /// True from a successful Play call until the clip reaches its end, and gates AnimationUpdate.
    /// </summary>
    [NonSerialized()]
    public bool isPlaying;
    private float _startTime;
    /// <summary>
    /// Seconds into the clip: counts up from 0 in Standard mode and down from the clip length in
    /// Reverse.
    /// </summary>
    private float _accumTime;
    /// <summary>
    /// Length in seconds of the last clip started.
    /// </summary>
    [NonSerialized()]
    public float lengthOfCurrent;
    public GUIAnimate()
    {
        _currMode = AnimationMode.Standard;
    }
    [Serializable]
    public enum AnimationMode
    {
        Standard,
        Reverse,
    }
    public virtual void OnEnable()
    {
        _timeAtLastFrame = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// Delta comes from realtimeSinceStartup, so the first frame's delta counts from when the
    /// component was enabled.
    /// </summary>
    public virtual void Update()
    {
        float curRealTime = Time.realtimeSinceStartup;
        deltaTime = curRealTime - _timeAtLastFrame;
        _timeAtLastFrame = curRealTime;
        // The delta is measured every frame even when idle, so it never spans more than one frame.
        if (isPlaying) AnimationUpdate();
    }
    public virtual void AnimationUpdate()
    {
        if (_currMode == AnimationMode.Standard)
        {
            _accumTime += deltaTime;
            // Example: with a 2 s clip and 0.5 s frames, normalizedTime goes 0.25, 0.5, 0.75, then
            // 1.0, where the end branch runs.
            _currState.normalizedTime = _accumTime / _currState.length;
            // On the last frame the accumulator can pass the length, so normalizedTime may exceed
            // 1. OnAnimationComplete then sets it to exactly 1 and samples again.
            if (!(_accumTime < _currState.length) && isPlaying)
            {
                // Sample evaluates the state at its current normalizedTime before the state is
                // disabled.
                animation.Sample();
                _currState.enabled = false;
                isPlaying = false;
                OnAnimationComplete();
            }
        }
        else if (_currMode == AnimationMode.Reverse)
        {
            // Reverse counts down. For a 2 s clip at 0.5 s frames, normalizedTime goes 0.75, 0.5,
            // 0.25, then 0, and playback ends there.
            _accumTime -= deltaTime;
            _currState.normalizedTime = _accumTime / _currState.length;
            if (!(_accumTime > 0) && isPlaying)
            {
                animation.Sample();
                _currState.enabled = false;
                isPlaying = false;
                OnAnimationReverseComplete();
            }
        }
    }
    /// <summary>
    /// Cuts off any running clip and fires its completion callback, so it snaps to its end pose, or
    /// its start pose if it was reversing. Then starts animName forward from 0.
    /// </summary>
    public virtual void PlayAnimationImportant(string animName)
    {
        if (isPlaying)
        {
            if (_currMode == AnimationMode.Standard) OnAnimationComplete();
            else if (_currMode == AnimationMode.Reverse) OnAnimationReverseComplete();
            _currState.enabled = false;
        }
        _currMode = AnimationMode.Standard;
        _currState = animation[animName];
        // An unknown name leaves _currState null, and no new clip starts.
        if (_currState)
        {
            _accumTime = 0;
            // Speed 0 stops Unity from advancing the state; only AnimationUpdate moves its time.
            _currState.speed = 0;
            _currState.weight = 1;
            lengthOfCurrent = _currState.length;
            _currState.blendMode = AnimationBlendMode.Blend;
            _currState.normalizedTime = 0;
            _currState.enabled = true;
            isPlaying = true;
        }
    }
    /// <summary>
    /// Starts animName forward only when nothing is playing. The mode is set before that check, so
    /// it also applies to a clip already running.
    /// </summary>
    public virtual void PlayAnimation(string animName)
    {
        _currMode = AnimationMode.Standard;
        if (!isPlaying)
        {
            _currState = animation[animName];
            if (_currState)
            {
                _accumTime = 0;
                _currState.speed = 0;
                _currState.weight = 1;
                lengthOfCurrent = _currState.length;
                _currState.blendMode = AnimationBlendMode.Blend;
                _currState.normalizedTime = 0;
                _currState.enabled = true;
                isPlaying = true;
            }
        }
    }
    /// <summary>
    /// Same interruption as PlayAnimationImportant, then starts animName at its last frame to play
    /// backwards.
    /// </summary>
    public virtual void PlayBackwardsImportant(string animName)
    {
        if (isPlaying)
        {
            if (_currMode == AnimationMode.Standard) OnAnimationComplete();
            else if (_currMode == AnimationMode.Reverse) OnAnimationReverseComplete();
            _currState.enabled = false;
        }
        _currMode = AnimationMode.Reverse;
        _currState = animation[animName];
        if (_currState)
        {
            _accumTime = 0;
            _currState.speed = 0;
            _currState.weight = 1;
            lengthOfCurrent = _currState.length;
            // Reverse playback starts from the full length, so AnimationUpdate counts down to
            // zero.
            _accumTime = lengthOfCurrent;
            _currState.normalizedTime = 1;
            _currState.blendMode = AnimationBlendMode.Blend;
            _currState.enabled = true;
            isPlaying = true;
        }
    }
    /// <summary>
    /// Reverse counterpart of PlayAnimation: the request is ignored while a clip plays, but the
    /// mode switch still applies.
    /// </summary>
    public virtual void PlayBackwards(string animName)
    {
        _currMode = AnimationMode.Reverse;
        if (!isPlaying)
        {
            _currState = animation[animName];
            if (_currState)
            {
                _accumTime = 0;
                _currState.speed = 0;
                _currState.weight = 1;
                lengthOfCurrent = _currState.length;
                _accumTime = lengthOfCurrent;
                _currState.normalizedTime = 1;
                _currState.blendMode = AnimationBlendMode.Blend;
                _currState.enabled = true;
                isPlaying = true;
            }
        }
    }
    /// <summary>
    /// Pins the current clip to its final frame and samples it. Unity's destroyed-object check
    /// makes this do nothing once the component is gone.
    /// </summary>
    public virtual void OnAnimationComplete()
    {
        if (this)
        {
            _currState.normalizedTime = 1f;
            animation.Sample();
        }
    }
    /// <summary>
    /// Pins the current clip to its first frame and samples it; this is the end pose of a reverse
    /// playback.
    /// </summary>
    public virtual void OnAnimationReverseComplete()
    {
        _currState.normalizedTime = 0;
        animation.Sample();
    }
}
