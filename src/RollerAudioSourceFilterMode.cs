/*
 * Roller audio filter mode of Rotation or Movement, with Rotation as the zero default.
 */
using System;

[Serializable]
public enum RollerAudioSourceFilterMode
{
	Rotation,
	Movement
}
