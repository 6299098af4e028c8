/*
 * Linear or Hermite interpolation choice; Linear is zero and so the default.
 */
using System;

[Serializable]
public enum Interpolation
{
	Linear,
	Hermite
}
