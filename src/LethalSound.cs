/*
 * Sound kind for lethal hazards, electricity or fire; Electricity is the zero default.
 */
using System;

[Serializable]
public enum LethalSound
{
	Electricity,
	Fire
}
