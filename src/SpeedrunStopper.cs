/*
 * Ends the speedrun timer when a collider that has a Player component enters this trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class SpeedrunStopper : MonoBehaviour
{
	public void OnTriggerEnter(Collider collider)
	{
		if (collider.GetComponent<Player>())
		{
			SpeedrunCounter.EndSpeedrun();
		}
	}
}
