/*
 * Passes each player entering this trigger to the linked checkpoint; colliders without a Player
 * component are ignored.
 */
using UnityEngine;

[System.Serializable]
public class CheckpointRepresentative : MonoBehaviour {
	public Checkpoint checkpoint;
	
	public void OnTriggerEnter(Collider collider){
		Player player = collider.GetComponent<Player>();
	
		if(player){
			checkpoint.CheckCheckpoint(player);
		}
	}
}
