/*
 * Two flower states, Idle at zero and Delivering at one.
 */
using System;

[Serializable]
public enum FlowerState
{
	Idle,
	Delivering
}
