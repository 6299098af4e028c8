/*
 * Plays one wingbeat sound from the boss's audio pool per call. A static isPlaying flag then
 * blocks calls from every instance for 0.1 seconds, so several wings beating together produce a
 * single sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

 [Serializable]
public class PharadeusWingSoundConnection : MonoBehaviour {

	[NonSerializedAttribute]private static bool isPlaying = false;

	/// <summary>
	/// Marks that this instance owns the pending reset, so OnDisable can clear the shared flag if
	/// the reset coroutine is cut off.
	/// </summary>
	private bool resetPending = false;
 
	private FaradeusSounds localSoundConfig;
	private SceneSounds sceneSounds;

	private AudioSourcePool audioSources;
	
	public void Start () {
		audioSources = Pharadeus.boss.GetComponent<AudioSourcePool>();
		localSoundConfig = SoundConfig.config.faradeus;
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}
	
	public void WingSound () {
		if (!isPlaying) {
			isPlaying = true;
			resetPending = true;
			AudioSource wingbeat = audioSources.GetIdle();
			SoundConfig.play(wingbeat, localSoundConfig.wingBeat, SoundPriority.Default, sceneSounds);
			StartCoroutine(ResetSoundState(0.1f));
		}
	}

	public IEnumerator ResetSoundState (float delay) {
		yield return new WaitForSeconds(delay);
		isPlaying = false;
		resetPending = false;
	}

	private void OnDisable () {
		if (resetPending) {
			isPlaying = false;
			resetPending = false;
		}
	}
}
