/*
 * Plays an impact sound when the ingot collides, but only if its audio pool is not busy.
 */
using UnityEngine;

[System.Serializable]
public class Ingot : MonoBehaviour, ISceneSoundsHolder {
	// Components:
	IngotSounds localSoundConfig;
	SceneSounds sceneSounds;
	AudioSourcePool audioSources;
	Transform localTransform;

	public void Awake() {
		localSoundConfig = SoundConfig.config.ingot;
		localSoundConfig.Retain();
		
		audioSources = GetComponent<AudioSourcePool>();

		localTransform = transform;
	}

	/// <summary>
	/// Keeps a SceneSounds injected through SetSceneSounds before Start, and otherwise uses the one
	/// on the root object.
	/// </summary>
	public void Start() {
		if(!sceneSounds)
			sceneSounds = transform.root.GetComponent<SceneSounds>();
	}

	public void SetSceneSounds(SceneSounds ss) {
		this.sceneSounds = ss;
	}

	public void OnDestroy() {
		localSoundConfig.Release();
	}

	public void OnCollisionEnter(Collision collision) {
		if(!audioSources.Busy()) {
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.impactGround, SoundPriority.Impact(localTransform.position), sceneSounds);
		}
	}
}
