using UnityEngine;

/// <summary>
/// The game's volumes are decibels above the 96 dB floor of 16-bit sound: 96 is full volume and 0
/// (or less) is silence.
/// </summary>
public static class SoundTool
{
	public static float DecibelToLinear(float db)
	{
		return db <= 0 ? 0 : Mathf.Pow(10f, (db - 96f) / 20f);
	}

	public static float LinearToDecibel(float linear)
	{
		return linear <= 0 ? 0 : Mathf.Max(0, 96f + 20f * Mathf.Log10(linear));
	}
}
