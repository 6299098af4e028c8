/*
 * Trigger that starts the player's end sequence when a collider carrying a Player component
 * enters.
 */
using UnityEngine;

[System.Serializable]
public class EndSequenceStarter : MonoBehaviour 
{
	public void OnTriggerEnter(Collider collider) 
	{
	    Player player = collider.GetComponent(typeof(Player)) as Player;
	    if (player) {
	    	player.EndSequence();
	    }
	}
}
