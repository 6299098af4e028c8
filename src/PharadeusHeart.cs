/*
 * Passes the charge of a ChargeHand, or failing that a StaffChargeHand, that enters the heart
 * trigger to the boss's HeartHit. Other colliders are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class PharadeusHeart : MonoBehaviour {
	
	public Pharadeus boss;
	
	public void OnTriggerEnter (Collider col) {
		ChargeHand chargeHand = col.GetComponent(typeof(ChargeHand)) as ChargeHand;
		if (chargeHand) {
			boss.HeartHit(chargeHand._charge);
		} else {
			StaffChargeHand staffChargeHand = col.GetComponent(typeof(StaffChargeHand)) as StaffChargeHand;
			if (staffChargeHand) {
				boss.HeartHit(staffChargeHand.charge);
			}
		}
	}
}
