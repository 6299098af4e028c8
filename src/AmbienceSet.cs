using System;

/// <summary>
/// One named ambience or music track of the AmbienceConfig database; volumes are in decibels (0-96).
/// </summary>
[Serializable]
public class AmbienceSet
{
	public string name;
	public float defaultVolume;
	public AmbienceClassification classification;
	public AudioClipLink clipLink;
}
