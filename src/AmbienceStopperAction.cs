/*
 * Serializable enum choosing whether a stopper kills both ambiences or only the primary.
 */
using System;
[Serializable]
public enum AmbienceStopperAction
{
    KillBoth,
    KillPrimary,
}
