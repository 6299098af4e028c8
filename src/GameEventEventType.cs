/*
 * Only member is PlayerReset, so every default-initialized value already names it.
 */
using System;

[Serializable]
public enum GameEventEventType
{
	PlayerReset
}
