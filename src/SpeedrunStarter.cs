/*
 * Starts the speedrun timer when the attached push button is pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class SpeedrunStarter : MonoBehaviour, IPBListener
{
	public virtual void OnPushButton()
	{
		SpeedrunCounter.StartSpeedrun();
	}
}
