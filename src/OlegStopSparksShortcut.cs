using System;
using UnityEngine;

/// Component that shortcuts SparkFX stopping from animation
[Serializable]
public class OlegStopSparksShortcut : MonoBehaviour {
    /// Stop sparks from playing.
    public void StopSparks() {}
}
