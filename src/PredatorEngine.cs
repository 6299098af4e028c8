/*
 * Stores two float limits, force and momentum, as public fields that start at zero, each mirrored
 * by a pass-through property.
 */
using System;

[Serializable]
public class PredatorEngine
{
    public float _maxForce = 0;

    public float _maxMomentum = 0;

    /// <summary>
    /// Setters do no checks or clamping, so negative or NaN limits are stored as given.
    /// </summary>
    public float maxForce
    {
        get { return _maxForce; }
        set { _maxForce = value; }
    }

    public float maxMomentum
    {
        get { return _maxMomentum; }
        set { _maxMomentum = value; }
    }
}
