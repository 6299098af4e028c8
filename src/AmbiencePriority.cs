/*
 * Serializable enum of priorities; Secondary is value zero, so it is the default.
 */
using System;
[Serializable]
public enum AmbiencePriority
{
    Secondary,
    Primary,
    Low,
}
