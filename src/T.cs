using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The translation table: every text the game shows, in each language of LanguageConfig. The
/// table ships as Standard/Translations; each entry has a key and its texts in the order of
/// LanguageConfig.languages. A missing text falls back to the first language, a missing entry to
/// the key itself.
/// </summary>
[Serializable]
public class T : ScriptableObject
{
	[Serializable]
	public enum TRef
	{
		NewGame,
		LoadGame,
		Options,
		Exit,
		Resume,
		MainMenu,
		Back,
		Controls,
		Graphics,
		Audio,
		Language,
		Apply,
		Overwrite,
		Yes,
		No
	}
	
	[Serializable]
	public class EndCreditsTranslation
	{
		[Serializable]
		public enum ECRef
		{
			TheEnd,
			ThanksForPlaying
		}
	}
	
	[Serializable]
	public class Entry
	{
		public string key;
		public List<string> texts;
	}
	
	public List<Entry> entries;
	
	/// <summary>
	/// The chosen language, as named in LanguageConfig; anything else means the first one.
	/// </summary>
	[NonSerialized]
	public static string customLanguage;
	
	[NonSerialized]
	private static T table;
	
	private static int languageIndex
	{
		get { return System.Math.Max(0, LanguageConfig.config.languages.IndexOf(customLanguage)); }
	}
	
	public static string Language
	{
		get { return LanguageConfig.config.languages[languageIndex]; }
	}
	
	private static string Text(string key)
	{
		if (!table) table = (T)Resources.Load("Standard/Translations", typeof(T));
		var entry = table.entries.Find(e => e.key == key);
		if (entry == null || entry.texts.Count == 0) return key;
		var i = languageIndex;
		return i < entry.texts.Count && !string.IsNullOrEmpty(entry.texts[i]) ? entry.texts[i] : entry.texts[0];
	}
	
	/// <summary>
	/// Moves to the next language; false when this is the last one.
	/// </summary>
	public static bool UseNext()
	{
		var i = languageIndex + 1;
		if (i >= LanguageConfig.config.languages.Count) return false;
		customLanguage = LanguageConfig.config.languages[i];
		return true;
	}
	
	public static bool UsePrevious()
	{
		var i = languageIndex - 1;
		if (i < 0) return false;
		customLanguage = LanguageConfig.config.languages[i];
		return true;
	}
	
	public static string get_ByRef(TRef r)
	{
		return Text(r.ToString());
	}
	
	public static string get_ByRef(EndCreditsTranslation.ECRef r)
	{
		return Text(r.ToString());
	}
	
	/// <summary>
	/// The shown name of a scene of SceneIndexRegister, translated when the table has it.
	/// </summary>
	public static string get_SceneName(int sceneIndex)
	{
		return Text(SceneIndexRegister.GetName(sceneIndex));
	}
	
	public static string LightsBest { get { return Text("LightsBest"); } }
	public static string LightsBetter { get { return Text("LightsBetter"); } }
	public static string LightsGood { get { return Text("LightsGood"); } }
	public static string Fullscreen { get { return Text("Fullscreen"); } }
	public static string Windowed { get { return Text("Windowed"); } }
	public static string VSyncOn { get { return Text("VSyncOn"); } }
	public static string VSyncOff { get { return Text("VSyncOff"); } }
	public static string Master { get { return Text("Master"); } }
	public static string Effects { get { return Text("Effects"); } }
	public static string Ambience { get { return Text("Ambience"); } }
	public static string Music { get { return Text("Music"); } }
	public static string Empty { get { return Text("Empty"); } }
	public static string Standard { get { return Text("Standard"); } }
	public static string StandardAlt { get { return Text("StandardAlt"); } }
	public static string Custom { get { return Text("Custom"); } }
}
