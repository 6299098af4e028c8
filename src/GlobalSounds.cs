/*
 * Serializable settings holding box speed thresholds and impact sound levels, nested under one
 * global config.
 */
using UnityEngine;

[System.Serializable]
public class GlobalBoxSoundConfig
{
	public float noSpeed = 0.2f;
	public float lowSpeed = 0.5f;
	public float mediumSpeed = 1.0f;

	public float impactLowSound = 0.5f;
	public float impactMediumSound = 1.0f;
	public float impactHighSound = 2.0f;
}

[System.Serializable]
public class GlobalSoundConfig
{
	public GlobalBoxSoundConfig box;
}
