/*
 * Ambience is Independent or uses AmbienceControllers; Independent is zero and so the default.
 */
using System;

[Serializable]
public enum SceneAmbienceMode
{
	Independent,
	AmbienceControllers
}
