using System;

/// <summary>
/// The button set an element belongs to. ExitSet is where Back leads from the main and option
/// screens (TeslaGUILookup), which is the main set itself.
/// </summary>
[Serializable]
public enum MenuSet
{
	MainSet,
	InGameSet,
	SlotSet,
	OptionSet,
	ControlSet,
	ControlSetConsole,
	GraphicSet,
	AudioSet,
	OverWrite,
	TimeChooseSet,
	ExitSet = MainSet
}
