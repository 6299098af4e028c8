/*
 * Makes any Player entering this trigger weightless; nothing here undoes it.
 */
using System;
using UnityEngine;

[Serializable]
public class WeightlessPlayerZone : MonoBehaviour 
{
	public void OnTriggerEnter(Collider c)
	{
		Player player = c.GetComponent<Player>();
		if(player)
			player.MakeWeightless();
	}
}
