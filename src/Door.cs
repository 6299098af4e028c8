/*
 * Plays the door config's open clip at the door's position from an idle pooled audio source. The
 * config is retained in Awake and released in OnDestroy, and SceneSounds is found on the root in
 * Start.
 */
using System;
using UnityEngine;

[Serializable]
public class Door : MonoBehaviour {
	
	private AudioSourcePool audioSources;
	private DoorSounds localSoundConfig;
	private SceneSounds sceneSounds;
	
	public void Awake(){
		audioSources = GetComponent<AudioSourcePool>();
        localSoundConfig = SoundConfig.config.door;
        localSoundConfig.Retain();
	}
	
	public void Start(){
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}
	
	public void OnDestroy(){
		localSoundConfig.Release();
	}

	public void open(){
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.open, SoundPriority.NearbyObject(transform.position), sceneSounds);
	}
}
