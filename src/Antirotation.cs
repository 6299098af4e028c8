/*
 * Each frame, sets the object's z Euler angle to zero and keeps its x and y rotation.
 */
using UnityEngine;

[System.Serializable]
public class Antirotation : MonoBehaviour {
	private Transform localTransform;
	
	public void Awake () {
		localTransform = transform;
	}

    public void Update()
    {
        Vector3 angles = localTransform.eulerAngles;
        angles.z = 0;
        localTransform.eulerAngles = angles;
    }
}
