/*
 * Holds a separate object frozen until something carrying FallingDebris enters this trigger, then
 * drops it under gravity and destroys it two seconds later. Reset respawns it from the prefab at
 * the pose saved in Start, and reruns Awake to freeze the copy.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent (typeof(BoxCollider))]
public class RoxFallAway : MonoBehaviour {
	public GameObject attachedTo;
	
	public GameObject prefab;
	public Transform positionOfPrefab;
	
	private Vector3 savedPosition;
	private Quaternion savedRotation;

	public void Awake ()
	{
		// Solid collider, no gravity and kinematic keep it fixed; attachedTo needs a BoxCollider
		// and a Rigidbody.
		attachedTo.GetComponent<BoxCollider>().isTrigger = false;
		attachedTo.GetComponent<Rigidbody>().useGravity = false;
		attachedTo.GetComponent<Rigidbody>().isKinematic = true;
	}

	public void Start ()
	{
		// Saved once, so every respawn reuses the starting pose.
		savedPosition = positionOfPrefab.position;
		savedRotation = positionOfPrefab.rotation;
	}

	public void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.GetComponent(typeof(FallingDebris)))
		{
			attachedTo.GetComponent<BoxCollider>().isTrigger = true;
			attachedTo.GetComponent<Rigidbody>().useGravity = true;
			attachedTo.GetComponent<Rigidbody>().isKinematic = false;
			StartCoroutine(DestroyAfterSeconds(2));
		}
	}
	
	public void Reset ()
	{
		if (attachedTo)
		{
			Destroy(attachedTo);
		}
		
		var clone = (GameObject) Instantiate(prefab, savedPosition, savedRotation);
		attachedTo = clone;
		
		Awake();
	}
	
	public System.Collections.IEnumerator DestroyAfterSeconds (float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Destroys whatever attachedTo refers to when the wait ends.
		Destroy(attachedTo);
	}
}
