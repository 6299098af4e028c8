/*
 * Any, Left or Right; Any is zero, so an unset value means any direction.
 */
using System;

[Serializable]
public enum TurnDirection
{
	Any,
	Left,
	Right
}
