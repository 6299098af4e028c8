using System;
using UnityEngine;

/// <summary>
/// What AmbienceController.Command is told to do: start the named ambience on a controller's
/// priority layer, or, with an empty name, stop that layer and the ones above it. Volumes are in
/// decibels (0-96), times in seconds; a duration of 0 plays until stopped.
/// </summary>
[Serializable]
public class AmbienceTriggerCommand
{
	public AmbienceControllerIndex controllerIndex;
	public string name;
	public AudioClip clip;
	public float volume;
	public AmbiencePriority priority;
	public int audioPriority;
	public float fadeInTime;
	public float cancelFadeOutTime;
	public float duration;
	public bool onlyOnce;
	public bool restart;
	public bool skipSaveCheck;
}
