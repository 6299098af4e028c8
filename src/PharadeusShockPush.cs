/*
 * Pushes a player that enters the trigger and can be pushed. The acceleration points along world
 * up plus twice this object's local up and is scaled by currentStrength, which defaults to 3000.
 */
using System;
using UnityEngine;

[Serializable]
public class PharadeusShockPush : MonoBehaviour {
	
	public float currentStrength;

	public PharadeusShockPush () {
		currentStrength = 3000f;
	}

	public void OnTriggerEnter(Collider other){
		Player player = other.gameObject.GetComponent(typeof(Player)) as Player;
		if (player && player.CanGetPushed()) {
			Vector3 tmp = transform.TransformDirection(Vector3.up);
			player.gameObject.rigidbody.AddForce((Vector3.up + 2 * tmp) * currentStrength, ForceMode.Acceleration);
		}
	}
}
