/*
 * Build targets as single-bit values from 1 to 0x100; no member is zero, so default(BuildMode)
 * names none.
 */
using System;

[Serializable]
public enum BuildMode
{
	PC = 1,
	PressBuild = 2,
	PCDemo = 4,
	Alpha = 8,
	PS3 = 0x10,
	WiiU = 0x20,
	Vita = 0x40,
	Ouya = 0x80,
	XBox360 = 0x100
}
