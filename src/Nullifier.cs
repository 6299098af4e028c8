/*
 * On trigger entry, sets the entering collider's Attractor, if it has one, to chargeToSet (Neutral
 * by default).
 */
using System;
using UnityEngine;

[System.Serializable]
public class Nullifier : MonoBehaviour
{
	public Charge chargeToSet;

	public Nullifier()
	{
		chargeToSet = Charge.Neutral;
	}

	public void OnTriggerEnter(Collider other)
	{
		Attractor attractor = (Attractor)((Component)other).GetComponent<Attractor>();
		if (attractor)
		{
			attractor.SetCharge(chargeToSet);
		}
	}
}
