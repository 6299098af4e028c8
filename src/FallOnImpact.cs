using System;
using UnityEngine;

/// <summary>
/// When an object on layer 9 enters this trigger, the target starts falling under gravity
/// and the entering object is destroyed.
/// </summary>
[Serializable]
public class FallOnImpact : MonoBehaviour 
{
    public GameObject target;
	
	public void OnTriggerEnter(Collider other)
	{
		
		var hitObject = false;
		// Only objects on layer 9 release the target. The target must have a Rigidbody.
		if(other.gameObject.layer == 9)
		{
			hitObject = true;
		}

		if(hitObject)
		{
			target.rigidbody.useGravity = true;
			target.rigidbody.isKinematic = false;
			// The entering object is destroyed so it cannot trigger the release again.
			Destroy(other.gameObject);
		}
	}
}
