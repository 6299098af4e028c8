/*
 * Requirement on a boss being defeated or alive; RequireDefeated is zero and thus the default.
 */
using System;

[Serializable]
public enum BossRequirementMode
{
	RequireDefeated,
	RequireAlive
}
