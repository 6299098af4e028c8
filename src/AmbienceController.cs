using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ambience or music channel (A1-A5, M1-M3, MainMenu). Each priority layer holds at most one
/// looping track; only the highest layer holding a track is heard, the ones below it play on
/// silently and come back when it stops. Tracks are child objects with an AudioSource that fade
/// in and out; a source's volume is its track's decibels times the ambience or music setting
/// (it ignores the listener volume, which is the effects volume).
/// </summary>
[Serializable]
public class AmbienceController : MonoBehaviour
{
	[NonSerialized]
	private static AmbienceController[] _controllers;

	[NonSerialized]
	public static float ambienceVolume = 1;

	[NonSerialized]
	public static float musicVolume = 1;

	public AmbienceControllerIndex index;

	private class Track
	{
		public string name;
		public AudioSource source;
		public float volume;
		public bool music;
		public float gain;
		public float fadeTime;
		public float endTime;
	}

	// Indexed by Rank(priority): Low, Secondary, Primary.
	private Track[] layers = new Track[3];
	private List<Track> stopping = new List<Track>();

	/// <summary>
	/// Indexed by AmbienceControllerIndex; made on first use (and again once destroyed).
	/// </summary>
	public static AmbienceController[] controllers
	{
		get
		{
			if (_controllers == null || !_controllers[0])
				_controllers = new GameObject("AmbienceControllerParent").AddComponent<AmbienceControllerParent>().CreateControllers();
			return _controllers;
		}
	}

	public static void Command(AmbienceTriggerCommand command)
	{
		controllers[(int)command.controllerIndex].Execute(command);
	}

	/// <summary>
	/// Sets the decibels of the track on the given layer, if it has one.
	/// </summary>
	public static void Command(AmbienceVolumeCommand command)
	{
		Track track = controllers[(int)command.controllerIndex].layers[Rank(command.channel)];
		if (track != null)
			track.volume = command.value;
	}

	public static void FadeOutAll()
	{
		foreach (AmbienceController controller in controllers)
			controller.StopFrom(0, AmbienceConfig.config.crossFadeDefaultDuration);
	}

	private static int Rank(AmbiencePriority priority)
	{
		return priority == AmbiencePriority.Low ? 0 : (int)priority + 1;
	}

	/// <summary>
	/// An empty name stops the command's layer and those above it. A name starts that ambience on
	/// the layer (its clip from the command or the database), fading out what played there, unless
	/// it is already playing and no restart is asked: then only its volume and duration change.
	/// </summary>
	private void Execute(AmbienceTriggerCommand command)
	{
		int layer = Rank(command.priority);
		float fadeOutTime = command.cancelFadeOutTime > 0 ? command.cancelFadeOutTime : AmbienceConfig.config.crossFadeDefaultDuration;
		if (string.IsNullOrEmpty(command.name))
		{
			StopFrom(layer, fadeOutTime);
			return;
		}
		float endTime = command.duration > 0 ? Time.time + command.duration : 0;
		Track current = layers[layer];
		if (current != null && current.name == command.name && !command.restart)
		{
			current.volume = command.volume;
			current.endTime = endTime;
			return;
		}
		// An onlyOnce ambience is blocked in the saved game once it has started.
		if (command.onlyOnce && !command.skipSaveCheck)
			SavedGame.Load(s => {
				if (!s.blockedAmbiences.Contains(command.name))
					Play(command, layer, fadeOutTime, endTime);
			});
		else
			Play(command, layer, fadeOutTime, endTime);
	}

	private void Play(AmbienceTriggerCommand command, int layer, float fadeOutTime, float endTime)
	{
		AmbienceSet set;
		AmbienceConfig.config.database.TryGetValue(command.name, out set);
		AudioClip clip = command.clip ? command.clip : (set != null && set.clipLink ? set.clipLink.clip : null);
		if (!clip)
		{
			Debug.LogError("No clip for ambience '" + command.name + "' on " + index, this);
			return;
		}
		if (command.onlyOnce)
			SavedGame.SetAmbienceBlocked(command.name, true);
		Stop(layer, fadeOutTime);
		foreach (Track other in layers)
			if (other != null)
				other.fadeTime = fadeOutTime;
		Track track = new Track();
		track.name = command.name;
		track.volume = command.volume;
		track.music = command.audioPriority == SoundPriority.Music || set != null && set.classification == AmbienceClassification.Music;
		track.fadeTime = command.fadeInTime;
		track.endTime = endTime;
		GameObject child = new GameObject(command.name);
		child.transform.parent = transform;
		track.source = child.AddComponent<AudioSource>();
		track.source.clip = clip;
		track.source.loop = true;
		track.source.ignoreListenerVolume = true;
		track.source.priority = track.music ? SoundPriority.Music : SoundPriority.Ambience;
		track.source.volume = 0;
		track.source.Play();
		layers[layer] = track;
	}

	private void Stop(int layer, float fadeOutTime)
	{
		if (layers[layer] == null)
			return;
		layers[layer].fadeTime = fadeOutTime;
		stopping.Add(layers[layer]);
		layers[layer] = null;
	}

	private void StopFrom(int layer, float fadeOutTime)
	{
		for (int i = 0; i < layers.Length; i++)
		{
			if (i >= layer)
				Stop(i, fadeOutTime);
			else if (layers[i] != null)
				layers[i].fadeTime = fadeOutTime;
		}
	}

	public void Update()
	{
		int top = -1;
		for (int i = 0; i < layers.Length; i++)
		{
			if (layers[i] != null && layers[i].endTime > 0 && Time.time >= layers[i].endTime)
				Stop(i, AmbienceConfig.config.crossFadeDefaultDuration);
			if (layers[i] != null)
				top = i;
		}
		for (int i = 0; i < layers.Length; i++)
			if (layers[i] != null && !Fade(layers[i], i == top ? 1 : 0))
				layers[i] = null;
		for (int i = stopping.Count - 1; i >= 0; i--)
		{
			if (Fade(stopping[i], 0) && stopping[i].gain > 0)
				continue;
			if (stopping[i].source)
				Destroy(stopping[i].source.gameObject);
			stopping.RemoveAt(i);
		}
	}

	/// <summary>
	/// Moves the track's gain toward the target and sets its source's volume; false once the
	/// source is gone.
	/// </summary>
	private bool Fade(Track track, float target)
	{
		if (!track.source)
			return false;
		track.gain = Mathf.MoveTowards(track.gain, target, track.fadeTime > 0 ? Time.deltaTime / track.fadeTime : 1);
		track.source.volume = SoundTool.DecibelToLinear(track.volume) * track.gain * (track.music ? musicVolume : ambienceVolume);
		return true;
	}
}
