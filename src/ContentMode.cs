using System;

/// <summary>
/// One bit per kind of build, so BuildSpecificObject filters can combine them.
/// </summary>
[Serializable]
[Flags]
public enum ContentMode
{
	Alpha = 1,
	FullVersion = 2,
	DemoForHome = 4,
	DemoForExpo = 8,
	DemoStartTest = 0x10,
	PressBuild = 0x20
}
