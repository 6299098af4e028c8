/*
 * Proximity filter of All, Attraction or Glow, with All as the zero default.
 */
using System;

[Serializable]
public enum ProximityType
{
	All,
	Attraction,
	Glow
}
