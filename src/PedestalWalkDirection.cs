/*
 * Walk direction with Right at zero, unlike WalkDirection, where Left is zero.
 */
using System;

[Serializable]
public enum PedestalWalkDirection
{
	Right,
	Left
}
