/*
 * Requires the game completed or not; RequireCompleted is zero and so the default.
 */
using System;

[Serializable]
public enum GameCompletedRequirementMode
{
	RequireCompleted,
	RequireNotCompleted
}
