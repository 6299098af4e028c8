/*
 * Fires PushButton when a collider whose object has a Player component enters this trigger volume.
 */
using System;
using UnityEngine;

[Serializable]
public class PBCollisionTrigger : PBTrigger {

	public void OnTriggerEnter(Collider other) {
		if(other.GetComponent<Player>()) {
			PushButton();
		}
	}
}
