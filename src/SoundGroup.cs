/*
 * Serializable sound settings: SoundGroupConfig holds volume, pitch, their ranges and a delay, the
 * fade-able variant adds fade times, and the group classes each wrap one.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundGroupConfig {
	public float volume;
	public float volumeRange;
	public float pitch;
	public float pitchRange;
	public float delay;
	
	/// <summary>
	/// New configs start at volume 90 and pitch 1, with ranges and delay 0.
	/// </summary>
	public SoundGroupConfig() {
		volume = 90;
		pitch = 1;
	}
}

[Serializable]
public class SoundGroupFadeAbleConfig : SoundGroupConfig {
	public float fadeInTime;
	public float fadeOutTime;
}

[Serializable]
public class SoundGroup {
	public SoundGroupConfig config;
}

[Serializable]
public class SoundGroupFadeAble {
	public SoundGroupFadeAbleConfig config;
}
