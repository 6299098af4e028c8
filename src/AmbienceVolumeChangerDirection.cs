/*
 * Serializable enum for the axis a volume changer runs along: left-to-right or bottom-to-top.
 */
using System;
[Serializable]
public enum AmbienceVolumeChangerDirection
{
    LeftToRight,
    BottomToTop,
}
