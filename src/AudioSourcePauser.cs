/*
 * Pauses one audio source while the menu loader signals a pause and plays it again on unpause.
 * Registration waits until MenuPrefabLoader.loader exists, polling every 0.1 s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioSourcePauser : MonoBehaviour, IPauseListener {
	public AudioSource targetAudioSource;
	bool paused;

	public void Start () {
		StartCoroutine(WaitForLoader());
	}
	public IEnumerator WaitForLoader () {
		while (!MenuPrefabLoader.loader)
			yield return new WaitForSeconds(0.1f);
		MenuPrefabLoader.loader.AddPauseListener(this);
	}
	public virtual void OnPause () {
		if (!targetAudioSource)
			targetAudioSource = GetComponent<AudioSource>();
		if (targetAudioSource && targetAudioSource.isPlaying) {
			paused = true;
			targetAudioSource.Pause();
		}
	}
	public virtual void OnUnpause () {
		// The flag limits unpause to a source this component paused itself.
		if (paused) {
			paused = false;
			if (targetAudioSource)
				targetAudioSource.Play();
		}
	}
	public void OnDestroy () {
		MenuPrefabLoader.loader.RemovePauseListener(this);
	}
}
