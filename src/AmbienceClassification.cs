/*
 * Marks an ambience set as music, heard at the music volume, or as ambience.
 */
using System;
[Serializable]
public enum AmbienceClassification
{
    Ambience,
    Music,
}
