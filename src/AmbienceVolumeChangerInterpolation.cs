/*
 * Serializable enum selecting linear or logarithmic interpolation; Linear is the zero default.
 */
using System;
[Serializable]
public enum AmbienceVolumeChangerInterpolation
{
    Linear,
    Logarithmic,
}
