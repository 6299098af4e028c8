/*
 * Settings use slot 7, which LoadRoutine maps to the "settings" directory and cache index 6.
 */
using System;

[Serializable]
public class PS4SettingsConfig : PS4Save
{
	public static void Save(string content) => saveObj.StartCoroutine(SaveRoutine(content, 7, "Teslagrad Settings", "Settings", 6));
	
	public static void Load(LoadResultFunction f) => saveObj.StartCoroutine(LoadRoutine(7, f));
}
