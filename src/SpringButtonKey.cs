/*
 * Drives the parent SpringButton from the key's physical height. It snaps or frees the key when
 * the button locks, resets or releases. Awake needs a SpringButton on the parent transform and
 * registers this component as its key.
 */
using System;

using UnityEngine;

/**
 * Objektet som man skjuter mot
 */

[Serializable]
public class SpringButtonKey : MonoBehaviour {
	
	public Vector3 reloadPosition;
	
	public Vector3 trigPosition;
	
	Transform localTransform;

	SpringButton parent;

	
	public void Awake() {
		parent = transform.parent.GetComponent<SpringButton>();
		parent.key = this;
		localTransform = transform;
	}
	

	
	/**
	 * Animera upp knappen
	 */
	public void FixedUpdate() {
		// Example: reload y 0, trig y 0.2 and local y 0.05 give progress 0.25.
		parent.SetAnimationProgress(Mathf.InverseLerp(reloadPosition.y, trigPosition.y, localTransform.localPosition.y));
	}
	

	public void Lock() {
		localTransform.localPosition = trigPosition;
		rigidbody.isKinematic = true;
	}

	public void Reset() {
		localTransform.localPosition = reloadPosition;
		rigidbody.isKinematic = false;
	}

	public void Release() {
		rigidbody.isKinematic = false;
	}
	
}
