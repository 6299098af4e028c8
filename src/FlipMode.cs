/*
 * Three turn choices plus Ignore; Turn is zero, so an unset value means Turn.
 */
using System;

[Serializable]
public enum FlipMode
{
	Turn,
	TurnRight,
	TurnLeft,
	Ignore
}
