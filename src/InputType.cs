/*
 * Input actions; each Alt entry sits fourteen above its primary, for example MoveLeft at 0 and
 * MoveLeftAlt at 14.
 */
using System;

[Serializable]
public enum InputType
{
	MoveLeft,
	MoveRight,
	MoveUp,
	MoveDown,
	Jump,
	Blink,
	Suit,
	Positive,
	Negative,
	Menu,
	Map,
	SwitchScreens,
	SuitPositive,
	SuitNegative,
	MoveLeftAlt,
	MoveRightAlt,
	MoveUpAlt,
	MoveDownAlt,
	JumpAlt,
	BlinkAlt,
	SuitAlt,
	PositiveAlt,
	NegativeAlt,
	MenuAlt,
	MapAlt,
	SwitchScreensAlt,
	SuitPositiveAlt,
	SuitNegativeAlt
}
