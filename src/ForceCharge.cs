/*
 * Charge with an extra Ignore; its first three members share Charge's numbers 0 to 2.
 */
using System;

[Serializable]
public enum ForceCharge
{
	Positive,
	Negative,
	Neutral,
	Ignore
}
