/*
 * Unloads unused assets when a collider carrying a Player enters this trigger.
 */
using UnityEngine;

public class UnloadUnusedAssetsBox : MonoBehaviour {
	
	public void OnTriggerEnter(Collider col){
		Player playah = col.GetComponent<Player>();
		if (playah)
			Resources.UnloadUnusedAssets();
	}
}
