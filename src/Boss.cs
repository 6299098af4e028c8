/*
 * Bosses as distinct power-of-two values, so several can combine bitwise, with None as zero.
 */
using System;

[Serializable]
public enum Boss
{
	None = 0,
	Fernus = 1,
	Faradeus = 2,
	Nicolai = 4,
	GuerickesOrb = 8,
	King = 0x10
}
