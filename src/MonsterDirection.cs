/*
 * Right is zero here, while MonsterNavigationDirection puts Left at zero instead.
 */
using System;

[Serializable]
public enum MonsterDirection
{
	Right,
	Left
}
