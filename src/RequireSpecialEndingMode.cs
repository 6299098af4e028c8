/*
 * Requires the special ending or its absence; RequireSpecialEnding is zero and so the default.
 */
using System;

[Serializable]
public enum RequireSpecialEndingMode
{
	RequireSpecialEnding,
	RequireNotSpecialEnding
}
