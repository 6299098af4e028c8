/*
 * Parses the raw settings string into a SettingsConfig in the same '@'-entry, '{'-value format as
 * the save loader. Unlike the save loader, the callback always receives an instance: a short
 * string leaves it as created, and a parse failure keeps whatever fields were set before the
 * exception.
 */
using UnityEngine;
using System;

public static class YSOForSettings {
	public static void GetSettingsConfig(Action<SettingsConfig> f){}
	public static void RawSaveToSave(string rawSettings, Action<SettingsConfig> f){
		SettingsConfig settings = ScriptableObject.CreateInstance<SettingsConfig>();
		if (rawSettings.Length > 1) {
			string[] splitResults = YSOTools.SplitContents(rawSettings, YSOTools.SPLITCHAR);
			try{
				for (int i = 0; i < splitResults.Length; i++){
					// These are independent ifs, so one entry can set more than one field if it
					// contains more than one key.
					if(splitResults[i].Contains("volume")){
						settings.volume = Int32.Parse(YSOTools.GetValueString(splitResults[i]));}
					if(splitResults[i].Contains("fxVolume")){
						settings.fxVolume = Int32.Parse(YSOTools.GetValueString(splitResults[i]));}
					if(splitResults[i].Contains("ambienceVolume")){
						settings.ambienceVolume = Int32.Parse(YSOTools.GetValueString(splitResults[i]));}
					if(splitResults[i].Contains("musicVolume")){
						settings.musicVolume = Int32.Parse(YSOTools.GetValueString(splitResults[i]));}
					if(splitResults[i].Contains("controllerChoice")){
						settings.controllerChoice = Int32.Parse(YSOTools.GetValueString(splitResults[i]));}
					if(splitResults[i].Contains("customLanguage")){
						// GetValueString returns null when the entry has no '{', so customLanguage
						// can end up null.
						settings.customLanguage = YSOTools.GetValueString(splitResults[i]);}
					if(splitResults[i].Contains("customControls")){
						// The array length equals the segments after the key, so
						// "customControls{3{7" yields {3, 7}.
						string[] controlStrings = YSOTools.GetValueStringList(splitResults[i]);
						settings.customControls = new int[controlStrings.Length];
						for (int j = 0; j < settings.customControls.Length; j++) {
							settings.customControls[j] = Int32.Parse(controlStrings[j]);
						}
					}
				}
		   } catch (Exception err) {
				// The exception ends the loop, so later entries are not read, but the partly
				// filled settings still go to f.
				Debug.LogWarning("Error loading settings config:\n" + err);
			}
		}
		f(settings);
	}
	// Write the settings to a save slot.
	public static void SaveToFile (SettingsConfig settings) { SaveToFile(settings, false); }
	public static void SaveToFile (SettingsConfig settings, bool immediate) {}
}
