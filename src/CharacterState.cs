/*
 * Eight character states numbered 0 to 7, with Idle as the zero default.
 */
using System;

[Serializable]
public enum CharacterState
{
	Idle,
	Walking,
	Turning,
	Airborne,
	Unfolding,
	Delivering,
	Dying,
	Clamped
}
