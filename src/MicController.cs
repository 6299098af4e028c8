using System;
using UnityEngine;

/// <summary>
/// The listening end of the game's audio, on the object with the AudioListener. Its volume is the
/// effects volume; ambience and music ignore it and have their own. While the game is paused the
/// listener's reverb filter is on, so everything heard sounds distant.
/// </summary>
[Serializable]
public class MicController : MonoBehaviour
{
	[NonSerialized]
	public static MicController mic;

	/// <summary>
	/// The reverb filter (AudioReverbFilter) on the listener, off while playing.
	/// </summary>
	public Behaviour reverb;

	public void Awake()
	{
		mic = this;
	}

	public void OnDestroy()
	{
		if (mic == this) mic = null;
	}

	public void SetVolume(float volume)
	{
		AudioListener.volume = volume;
	}

	public void ReverbAll()
	{
		if (reverb) reverb.enabled = true;
	}

	public void StopAllReverb()
	{
		if (reverb) reverb.enabled = false;
	}
}
