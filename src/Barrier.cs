using System;

/// <summary>
/// Barriers that stay open once opened. Flags, so the save keeps every open barrier in one mask.
/// </summary>
[Serializable]
[Flags]
public enum Barrier
{
	None = 0,
	Father = 1,
	Orb = 2
}
