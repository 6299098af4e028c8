/*
 * Deactivates each GameObject in targets, in array order, on each push-button event.
 */
using System;
using UnityEngine;

[Serializable]
public class PBDeactivateArray : MonoBehaviour, IPBListener {
	public GameObject[] targets;

	public virtual void OnPushButton() {
		foreach(GameObject target in targets) {
			target.SetActive(false);
		}
	}
}
