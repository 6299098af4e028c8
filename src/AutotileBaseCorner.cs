/// <summary>
/// Which ends of an autotile strip use the tileset's end tiles: none, or the left and right
/// ends of a horizontal strip.
/// </summary>
[System.Serializable]
public enum AutotileBaseCorner
{
	None,
	Horizontal
}
