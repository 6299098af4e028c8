/*
 * Three sound sizes in ascending order, with Small as the zero default.
 */
using System;

[Serializable]
public enum CogSoundSize
{
	Small,
	Medium,
	Big
}
