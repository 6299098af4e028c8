/*
 * Plays the crow model's clips by name on its Animation component, crossfading over 0.2 s and
 * setting the wrap mode first. The one-shot clips (blowwind, dropstuff, takeoff) use Once, while
 * flyleft and idle loop. FlapWingsInMiddle forwards to Crow.FlapWings, which acts only while the
 * crow is idle.
 */
using System;
using UnityEngine;

[Serializable]
public class CrowAnimate : MonoBehaviour
{
    public ParticleSystem windParticles;

    public Crow bird;

    protected bool _isIdle;

    public void PlaneChangeWindParticle(Transform trans)
    {
    }

    public void BlowWindStart()
    {
        animation.wrapMode = WrapMode.Once;
        animation.CrossFade("blowwind", 0.2f);
    }

    public void Fly()
    {
        animation.wrapMode = WrapMode.Loop;
        animation.CrossFade("flyleft", 0.2f);
    }

    public void FlapWingsInMiddle()
    {
        bird.FlapWings();
    }

    public void ThrowSomething()
    {
        animation.wrapMode = WrapMode.Once;
        animation.CrossFade("dropstuff", 0.2f);
    }

    public void FlyRight()
    {
    }

    public void TakeOff()
    {
        animation.wrapMode = WrapMode.Once;
        animation.CrossFade("takeoff", 0.2f);
    }

    public void Idle()
    {
        animation.wrapMode = WrapMode.Loop;
        animation.CrossFade("idle", 0.2f);
    }

    public void StopAll()
    {
        animation.Stop();
    }

    /// <summary>
    /// Only stored here; Crow tracks idleness in its own separate field.
    /// </summary>
    public bool isIdle
    {
        get
        {
            return _isIdle;
        }
        set
        {
            _isIdle = value;
        }
    }
}
