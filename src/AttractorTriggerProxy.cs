/*
 * Forwards this object's trigger entries to the assigned Attractor.
 */
using UnityEngine;

[System.Serializable]
public class AttractorTriggerProxy : MonoBehaviour {
	public Attractor attractor;
	public void OnTriggerEnter (Collider c) {
		attractor.OnTriggerEnter(c);
	}
}
