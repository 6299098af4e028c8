/*
 * Any player entering this trigger is made to let go of a ledge, knocking them off it.
 */
using System;
using UnityEngine;

[Serializable]
public class PharadeusLedgeKick : MonoBehaviour {

	public Pharadeus boss;
	
	private Player currentPlayer;

	public void OnTriggerEnter (Collider other){
		Player player = other.gameObject.GetComponent(typeof(Player)) as Player;
		if(player){
			player.letGoOfLedge();	
		} 
	}
}
