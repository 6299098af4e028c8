/*
 * Serializable two-value enum for the volume mode; None is the zero default.
 */
using System;
[Serializable]
public enum AmbienceControllerVolumeMode
{
    None,
    Additive,
}
