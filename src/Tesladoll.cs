/*
 * Queues a fixed animation sequence at start: ten run clips, a jump, sixteen more runs, a punch,
 * then a looping run clip. The file also declares Actor, a data record for a timed step, and
 * ControlBindButton, which holds an input type and writes a label into its TextMesh.
 */
using System;
using UnityEngine;
[Serializable]
public class Tesladoll : MonoBehaviour
{
    public virtual void Start()
    {
        // PlayQueued with its default mode starts each clip after the earlier ones finish, so the
        // call order is the playback order.
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_jump");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_run");
        animation.PlayQueued("tesladoll_punch");
        // The looping clip comes last; whether it repeats depends on its wrap mode.
        animation.PlayQueued("tesladoll_run_looping");
    }
}
/// <summary>
/// Serializable data for one timed step: the object to act on, a hint string, the kind of action, a
/// clip name, and delay and length values.
/// </summary>
[Serializable]
public class Actor
{
    public Actor()
    {
    }
    [Serializable]
    public enum ActorAnimType
    {
        ex2dAnimation,
        UnityAnimation,
        EnableObject,
        DisableObject,
        ToggleObject,
        FadeInn,
        FadeOut,
        PushButton,
    }
    public UnityEngine.GameObject actor;
    public string actorHint;
    public ActorAnimType type;
    public string name;
    public float delay;
    public float length;
}
/// <summary>
/// Holds the InputType it stands for and a TextMesh used as its label.
/// </summary>
[Serializable]
public class ControlBindButton : MonoBehaviour
{
    public virtual void SetTextTo(string incT)
    {
        // Without a TextMesh the call does nothing.
        if (textM) textM.text = incT;
    }
    public InputType function;
    public TextMesh textM;
}
