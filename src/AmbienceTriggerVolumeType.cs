/*
 * Serializable enum: a trigger's volume is either custom or the database default.
 */
using System;
[Serializable]
public enum AmbienceTriggerVolumeType
{
    Custom,
    DatabaseDefault,
}
