/// <summary>
/// How an autotile strip fills its length: whole tiles repeated, or one tile squeezed (stretched)
/// to the full length.
/// </summary>
[System.Serializable]
public enum SqueezeMode
{
	Repeat,
	Squeeze
}
