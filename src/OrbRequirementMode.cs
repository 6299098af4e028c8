/*
 * Requires an orb taken or not taken; RequireTaken is zero and so the default.
 */
using System;

[Serializable]
public enum OrbRequirementMode
{
	RequireTaken,
	RequireNotTaken
}
