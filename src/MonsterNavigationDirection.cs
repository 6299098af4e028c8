/*
 * Left is zero and Right is one, the reverse of MonsterDirection's numbering.
 */
using System;

[Serializable]
public enum MonsterNavigationDirection
{
	Left,
	Right
}
