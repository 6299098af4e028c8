/*
 * Plays the drill engine clip as a loop on an unshared pooled audio source once started. The
 * shared drill sound config is retained in Awake and released in OnDestroy.
 */
using UnityEngine;
[System.Serializable]
public class EngineSound : MonoBehaviour
{
	protected DrillSounds localSoundConfig;
	protected Transform localTransform;
	[System.NonSerialized]
	public SceneSounds sceneSounds;
	public void Awake()
	{
		localSoundConfig = SoundConfig.config.drill;
		localSoundConfig.Retain();
		localTransform = transform;
	}
	public void OnDestroy()
	{
		localSoundConfig.Release();
	}
	public void Start()
	{
		AudioSourcePool thisPool = GetComponent<AudioSourcePool>();
		// Falls back to the SceneSounds on the hierarchy root when none was assigned.
		if (!sceneSounds) { sceneSounds = transform.root.GetComponent<SceneSounds>(); }
		AudioSource source = thisPool.GetUnshared();
		AudioSource _0 = source;
		_0.loop = true;
		SoundConfig.play(_0, localSoundConfig.engine, SoundPriority.Default, sceneSounds);
	}
}
