/*
 * Reason handed to IVulnerable.Die; Hit is zero and therefore the default value.
 */
using System;

[Serializable]
public enum CauseOfDeath
{
	Hit,
	KillZone,
	Eaten,
	Faint,
	OrbBeam
}
