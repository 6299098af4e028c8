/*
 * Plays the intro movie once per run. Start spawns the menu with automatic opening turned off.
 * Update waits a few frames and then starts the movie coroutine. The movie ending or any key press
 * calls EndMovie, which opens the menu and destroys the intro. The static used flag makes later
 * instances destroy themselves instead.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class Intro : MonoBehaviour {
	
	[NonSerialized]
	public static bool used = false;

	public AudioSource audioSource;

	public GameObject menuPrefab;

	public Renderer planeRenderer;

	TeslaGUIManager manager;

	MicController _tempMic;

	/// <summary>
	/// Update counts this down first, so the movie starts on the sixth Update call.
	/// </summary>
	int skipUpdate = 5;

	bool started;

	GameObject menu;

	bool destroyed;

	public void Awake() {
		SettingsConfig.ApplyOtherSettings();
	}


	public IEnumerator Start()
	{
		menu = (GameObject)Instantiate (menuPrefab, transform.position, transform.rotation);

		_tempMic = MicController.mic;

		if (used) Destroy (this.gameObject); // introt har redan körts
		else {
			manager = menu.GetComponentInChildren<TeslaGUIManager> ();
			manager.openAutomatically = false;
		}

		return null;
	}


	public void Update () {
		if (started) {
			// The destroyed flag keeps a later key press from calling EndMovie a second time.
			if (Input.anyKeyDown && !destroyed) {
				destroyed = true;
				EndMovie();
			}
		} else {
			if (skipUpdate > 0)
				skipUpdate--;
			else {
				started = true;
				StartCoroutine(StartMovie());
			}
		}
	}


	public IEnumerator StartMovie () {

		used = true;

		planeRenderer.material = VideoConfig.config.intro;

		MovieTexture movieTexture = planeRenderer.material.mainTexture as MovieTexture;
		audioSource.clip = movieTexture.audioClip;

		// waith for the movie to load (quite vital)
		while (!movieTexture.isReadyToPlay || !audioSource.clip.isReadyToPlay) {
			yield return null;
		}

		movieTexture.Play ();
		audioSource.Play ();

		// Without this wait, the loop below could see isPlaying still false and end the movie at
		// once.
		if(!movieTexture.isPlaying)
			while(!movieTexture.isPlaying)
				yield return new WaitForSeconds(0.1f);

		while (movieTexture.isPlaying)
			yield return new WaitForSeconds(0.1f);

		EndMovie();
	}

	public void EndMovie() {

		manager.OpenMenu ();
		Destroy (this.gameObject);
	}

	public void OnIntroPS4CamPreRender() {
	}
}
