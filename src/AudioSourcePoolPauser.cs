/*
 * Pauses every playing source of an AudioSourcePool while the menu loader signals a pause, and
 * resumes those same sources afterwards. It registers once MenuPrefabLoader.loader exists, polling
 * every 0.1 s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioSourcePoolPauser : MonoBehaviour, IPauseListener {
	public AudioSourcePool targetAudioSourcePool;
	Boo.Lang.List<AudioSource> currentlyPaused;

	public void Start () {
		StartCoroutine(WaitForLoader());
	}
	public IEnumerator WaitForLoader () {
		while (!MenuPrefabLoader.loader)
			yield return new WaitForSeconds(0.1f);
		MenuPrefabLoader.loader.AddPauseListener(this);
	}
	public virtual void OnPause () {
		if (currentlyPaused == null)
			currentlyPaused = new Boo.Lang.List<AudioSource>();
		if (!targetAudioSourcePool)
			targetAudioSourcePool = GetComponent<AudioSourcePool>();
		// Only the plain pool is covered, as EachPlaying yields no managed or exclusive sources.
		using (var playing = targetAudioSourcePool.EachPlaying()) {
			while (playing.MoveNext()) {
				var a = playing.Current;
				if (a) {
					a.Pause();
					currentlyPaused.Add(a);
				}
			}
		}
	}
	public virtual void OnUnpause () {
		if (currentlyPaused != null) {
			foreach (var a in currentlyPaused) {
				// Sources disabled or deactivated during the pause stay silent; the list is
				// cleared either way.
				if (a && a.enabled && a.gameObject.activeInHierarchy)
					a.Play();
			}
			currentlyPaused.Clear();
		}
	}
	public void OnDestroy () {
		MenuPrefabLoader.loader.RemovePauseListener(this);
	}
}
