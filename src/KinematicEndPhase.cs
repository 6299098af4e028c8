/*
 * Serializable data holder for five values: a grounded flag, a speed vector, a turn-around flag,
 * and vertical and horizontal offsets. Each public property only reads or writes its protected
 * backing field, with no checks or side effects.
 */
using System;
using UnityEngine;

[Serializable]
public class KinematicEndPhase
{
    protected bool _grounded;
    protected Vector3 _speed;
    protected bool _turnAround;
    protected float _vOffset;
    protected float _hOffset;

    public bool grounded
    {
        get { return _grounded; }
        set { _grounded = value; }
    }

    public Vector3 speed
    {
        get { return _speed; }
        set { _speed = value; }
    }

    public bool turnAround
    {
        get { return _turnAround; }
        set { _turnAround = value; }
    }

    public float vOffset
    {
        get { return _vOffset; }
        set { _vOffset = value; }
    }

    public float hOffset
    {
        get { return _hOffset; }
        set { _hOffset = value; }
    }
}
