/*
 * Chooses between requiring open or not open; RequireOpen is zero and so the default.
 */
using System;

[Serializable]
public enum BarrierRequirementMode
{
	RequireOpen,
	RequireNotOpen
}
