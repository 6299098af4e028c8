using System;

public partial class SettingsConfig
{
	/// <summary>
	/// Every setting to its default: for a settings file that is missing or has no formatVersion.
	/// Key bindings start from the standard set.
	/// </summary>
	void SetDefaults() {
		volume = defaultVolume;
		fxVolume = defaultFxVolume;
		ambienceVolume = defaultAmbienceVolume;
		musicVolume = defaultMusicVolume;
		resolution = defaultResolution;
		resolutionWidth = defaultResolutionWidth;
		resolutionHeight = defaultResolutionHeight;
		lightLevel = defaultLightLevel;
		maxTimeMultiplier = defaultMaxTimeMultiplier;
		controllerChoice = defaultControllerChoice;
		customLanguage = defaultCustomLanguage;
		isFullScreen = defaultIsFullScreen;
		vSync = defaultVSync;
		customControls = TeslagradInput.standardKeyBindings.ToIntArray();
	}
	
	/// <summary>
	/// A file of an older format keeps the values it has; the settings it lacks are still a fresh
	/// instance's zeros or nulls and get their defaults. The file is then rewritten in the current
	/// format.
	/// </summary>
	void UpgradeFrom(string oldFormatVersion) {
		if (resolutionWidth <= 0 || resolutionHeight <= 0) {
			resolution = defaultResolution;
			resolutionWidth = defaultResolutionWidth;
			resolutionHeight = defaultResolutionHeight;
		}
		if (maxTimeMultiplier < defaultMaxTimeMultiplier) maxTimeMultiplier = defaultMaxTimeMultiplier;
		if (string.IsNullOrEmpty(customLanguage)) customLanguage = defaultCustomLanguage;
		if (customControls == null || customControls.Length == 0) customControls = TeslagradInput.standardKeyBindings.ToIntArray();
		SaveToNonEditorFile();
	}
}
