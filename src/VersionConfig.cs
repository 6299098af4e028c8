/*
 * Holds the public version string in an asset lazily loaded from Resources at Editor/VersionConfig
 * and cached statically.
 */
using System;
using UnityEngine;

public class VersionConfig: ScriptableObject
{
	[NonSerialized]
	private static VersionConfig _config;
	public string publicVersion;
	public static VersionConfig config { get {
			if (!_config)
				_config = (VersionConfig)Resources.Load("Editor/VersionConfig", typeof(VersionConfig));
			return _config;
		}
	}
}
