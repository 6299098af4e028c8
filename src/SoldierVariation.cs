/*
 * Three soldier variations named _1 to _3 but numbered 0 to 2.
 */
using System;

[Serializable]
public enum SoldierVariation
{
	_1,
	_2,
	_3
}
