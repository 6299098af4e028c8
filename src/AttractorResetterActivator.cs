/*
 * Marks the target resetter dirty whenever a collider carrying a Player component enters this
 * trigger.
 */
using UnityEngine;


[System.Serializable]
public class AttractorResetterActivator : MonoBehaviour
{
	public AttractorResetter target;

	public void OnTriggerEnter(Collider collider) {
		if (collider.GetComponent<Player>())
			target.dirty = true;
	}
}
