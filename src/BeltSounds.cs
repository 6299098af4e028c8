/*
 * Plays the drill sound configuration's belt clip from an idle pooled audio source at this
 * object's position whenever BeltSound is called. The shared config is retained in Awake and
 * released in OnDestroy, and the SceneSounds lookup on the root object happens in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class BeltSounds : MonoBehaviour {
	protected DrillSounds localSoundConfig;
	protected AudioSourcePool audioSources;
	protected Transform localTransform;
	private SceneSounds sceneSounds;
	
	public void Awake(){
		localSoundConfig = SoundConfig.config.drill;
		localSoundConfig.Retain();
		audioSources = GetComponent<AudioSourcePool>();
		localTransform = transform;
	}
	
	public void Start(){
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}
	
	public void OnDestroy(){
		localSoundConfig.Release();
	}

	public void BeltSound(){
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.belt, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
	}
}
