/*
 * Selects which color a fade drives, main or tint; MainColor is zero.
 */
using System;

[Serializable]
public enum FadeMode
{
	MainColor,
	TintColor
}
