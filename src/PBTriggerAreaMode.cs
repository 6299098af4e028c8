/*
 * Whether a trigger area fires Always or Once; Always is the zero default.
 */
using System;

[Serializable]
public enum PBTriggerAreaMode
{
	Always,
	Once
}
