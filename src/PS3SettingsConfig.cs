/*
 * Saves and loads settings through the inherited routines on fixed slot 7, with save-operation
 * index 6.
 */
using System;

[Serializable]
public class PS3SettingsConfig : PS3Save
{
	public static void Save(string content) => saveObj.StartCoroutine(SaveRoutine(content, 7, "Teslagrad Settings", "Settings", 6));
	
	public static void Load(LoadResultFunction f) => saveObj.StartCoroutine(LoadRoutine(7, f));
}
