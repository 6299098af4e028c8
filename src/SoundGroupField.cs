using System;

/// <summary>
/// Names one of SoundConfig's sound groups, e.g. "IronlouseSounds".
/// </summary>
[Serializable]
public class SoundGroupField
{
	public string name = string.Empty;
}
