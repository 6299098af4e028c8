using System;
using UnityEngine;

[Serializable]
public class FakeKingSounds : MonoBehaviour
{
	private KingSounds localSoundConfig;

	private SceneSounds sceneSounds;

	private AudioSourcePool audioSources;

	/// <summary>
	/// Holds only the pool source from the latest block sound, so the stop methods can silence it.
	/// </summary>
	private AudioSource blockSoundSource;

	public void Awake()
	{
		audioSources = GetComponent<AudioSourcePool>();
		localSoundConfig = SoundConfig.config.king;
	}

	public void Start()
	{
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}

	public void ResetSounds()
	{
		// Unity's bool check is false when no block sound has played or the source was destroyed.
		if (blockSoundSource)
		{
			blockSoundSource.Stop();
		}
	}

	public void BlockStaffSound()
	{
		// Each call takes a new idle source and overwrites the reference, so an earlier block
		// sound keeps playing untracked.
		blockSoundSource = audioSources.GetIdle();
		SoundConfig.play(blockSoundSource, localSoundConfig.blockStaffFullSound, SoundPriority.NearbyObject(transform.position), sceneSounds);
	}

	public void StopBlockStaffSound()
	{
		if (blockSoundSource)
		{
			blockSoundSource.Stop();
		}
	}

	public void TeleportInSound()
	{
		// Teleport sounds are not tracked, so neither stop method affects them.
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.kingTeleportIn, SoundPriority.NearbyObject(transform.position), sceneSounds);
	}

	public void TeleportOutSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.kingTeleportOut, SoundPriority.NearbyObject(transform.position), sceneSounds);
	}
}
