/*
 * Platforms as single-bit values, declared out of numeric order: Ouya 1, PC 2, PS3 4, PS4 8.
 */
using System;

[Serializable]
public enum HardwareMode
{
	PC = 2,
	PS3 = 4,
	Vita = 0x10,
	WiiU = 0x20,
	Xbox360 = 0x40,
	Ouya = 1,
	PS4 = 8,
	XboxOne = 0x80
}
