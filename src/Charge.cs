/*
 * Polarity used by the attractor and input interfaces; Positive is zero, Neutral is two.
 */
using System;

[Serializable]
public enum Charge
{
	Positive,
	Negative,
	Neutral
}
