/*
 * Lazily loads the language list asset from Resources and caches it; a missing or destroyed asset
 * is looked up again on the next access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LanguageConfig : ScriptableObject
{
	[NonSerialized]
	private static LanguageConfig languageConfig;
	
	public List<string> languages;
	
	public static LanguageConfig config
	{
		get
		{
			if (!languageConfig) languageConfig = (LanguageConfig)Resources.Load("Standard/LanguageConfig", typeof(LanguageConfig));
			return languageConfig;
		}
	}
}
