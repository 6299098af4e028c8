/*
 * Four pickups numbered 0 to 3 in order: Glove, Blink, Suit, Staff.
 */
using System;

[Serializable]
public enum PickupThings
{
	Glove,
	Blink,
	Suit,
	Staff
}
