using System;

/// <summary>
/// What a TeslaGUIButton does when chosen: each value names the TeslaGUIManager method it calls.
/// </summary>
[Serializable]
public enum ButtonFunction
{
	NewGame,
	LoadGame,
	Options,
	ControlsMenu,
	GraphicsMenu,
	AudioMenu,
	Exit,
	Resume,
	Back,
	GoToMainMenu,
	SlotButton,
	OverWrite,
	NewGameWithTimeMultiplier,
	SelectionArrow,
	TotalVolume,
	FxVolume,
	AmbienceVolume,
	MusicVolume,
	ChangeResolution,
	ToggleFullScreen,
	ChangeLightQuality,
	ToggleVSync,
	ApplyGraphicsSettings,
	CustomLanguage,
	ChangeKeyBinding,
	ChangeToggleCloakMode,
	ResetControllerSet,
	ToggleCustomControllerSet,
	ApplyKeyBindingConsole
}
