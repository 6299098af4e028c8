/*
 * Loads the EndDemo level when a collider carrying a Player component enters.
 */
using UnityEngine;

[System.Serializable]
public class DemoStartTrigger : MonoBehaviour 
{
	public void OnTriggerEnter (Collider col) {
		var player = col.GetComponent<Player>();
		if (player)
		Application.LoadLevel ("EndDemo");
	}
}
