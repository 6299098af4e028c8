/*
 * Spring button limit mode of Recharge or Trig, with Recharge at zero.
 */
using System;

[Serializable]
public enum SpringButtonLimitMode
{
	Recharge,
	Trig
}
