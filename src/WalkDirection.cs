/*
 * Left is zero and Right is one, the reverse of PedestalWalkDirection.
 */
using System;

[Serializable]
public enum WalkDirection
{
	Left,
	Right
}
