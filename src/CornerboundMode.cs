/*
 * None plus four corner directions; None is zero, so an unset field means none.
 */
using System;

[Serializable]
public enum CornerboundMode
{
	None,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight
}
