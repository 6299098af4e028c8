/*
 * Tiling unchanged, proportional or inversely proportional; NoChange is zero and so the default.
 */
using System;

[Serializable]
public enum FieldTiling
{
	NoChange,
	Proportional,
	InverseProportional
}
