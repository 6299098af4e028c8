/*
 * None or one of two container kinds; None is zero and so the default.
 */
using System;

[Serializable]
public enum SpecialElement
{
	None,
	KeyBindContainer,
	StandardContainer
}
