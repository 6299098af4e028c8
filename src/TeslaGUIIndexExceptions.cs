using System;

/// <summary>
/// An element to go to from this one in the given direction when there is no direct neighbour.
/// </summary>
[Serializable]
public class TeslaGUIIndexExceptions
{
	public TeslaGUIManager.SelectDirection direction;
	public int xIndex;
	public int yIndex;
}
