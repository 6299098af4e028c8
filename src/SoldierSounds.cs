/*
 * Adds nothing to PredatorSounds, reusing all sixteen predator sound groups under its own
 * serializable type.
 */
using UnityEngine;

[System.Serializable]
public class SoldierSounds : PredatorSounds
{
}
