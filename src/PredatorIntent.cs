/*
 * Four predator intents with Default at zero, so unset values read as Default.
 */
using System;

[Serializable]
public enum PredatorIntent
{
	Default,
	Idle,
	Approach,
	Walk
}
