/*
 * Hints from None to InRange; the Jump names alias Left and Right, the DontJump names the Low
 * ones.
 */
using System;

[Serializable]
public enum MonsterNavigationHint
{
	None,
	Left,
	LowLeft,
	Right,
	LowRight,
	InRange,
	JumpLeft = Left,
	DontJumpLeft = LowLeft,
	JumpRight = Right,
	DontJumpRight = LowRight
}
