using System;

/// <summary>
/// Which key binding columns are the player's own: saved as an int in the settings.
/// </summary>
[Serializable]
public enum ControllerSet
{
	Standard,
	StandardAlt,
	Custom,
	CustomFirst,
	CustomSecond
}
