/*
 * Adds a FixedJoint with a breakForce of 1.5 on enable if the object lacks one.
 */
using UnityEngine;

[System.Serializable]
public class FixedJointReplacer : MonoBehaviour {
	public FixedJointReplacer() {
		
	}
	
	public void OnEnable() {
		Reconnect();
	}

	

	public void Reconnect() {
		if(!gameObject.GetComponent<FixedJoint>()) {
			FixedJoint fj = gameObject.AddComponent<FixedJoint>();
			fj.breakForce = 1.5f;
		}
	}
}
