/*
 * Serializable enum for where a changer's volume comes from: custom, database or trigger.
 */
using System;
[Serializable]
public enum AmbienceVolumeChangerVolumeType
{
    Custom,
    FetchVolumeFromDatabase,
    FetchVolumeFromTrigger,
}
