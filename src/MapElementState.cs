/*
 * Three map element display states: low, high and pulse, with Low at zero.
 */
using System;

[Serializable]
public enum MapElementState
{
	Low,
	High,
	Pulse
}
