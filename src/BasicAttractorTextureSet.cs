using UnityEngine;

/// <summary>
/// The materials of a charged box of one size, named "WxH" (e.g. "3x1"), in the three charges,
/// plain and locked (not chargeable).
/// </summary>
[System.Serializable]
public class BasicAttractorTextureSet
{
	public string name;
	public Material positive;
	public Material neutral;
	public Material negative;
	public Material positive_locked;
	public Material neutral_locked;
	public Material negative_locked;
}
