/*
 * Six popup test kinds, from Time at zero through MapKey at five.
 */
using System;

[Serializable]
public enum PopupTest
{
	Time,
	ChargeKeys,
	MoveKeys,
	SuitKey,
	BlinkKey,
	MapKey
}
