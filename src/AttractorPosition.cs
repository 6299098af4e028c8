using UnityEngine;

/// Stores the original position/rotation of an attractor, for later use by a resetter

[System.Serializable]
public class AttractorPosition
{
	public Attractor attractor;
	public Charge charge;
	public Vector3 position;
	public Quaternion rotation;
	public Rigidbody rigidbody;
	public Transform transform;
	
	public AttractorPosition(Attractor a) {
		attractor = a;
		charge = a.charge;
		transform = a.transform;
		rigidbody = a.rigidbody;
		// Vector3 and Quaternion are structs, so this snapshot stays fixed while the attractor
		// moves.
		position = transform.position;
		rotation = transform.rotation;
	}
}
