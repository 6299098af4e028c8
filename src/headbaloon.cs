/*
 * Pushes this rigidbody upward with a constant force of 700 every physics step.
 */
using UnityEngine;

[System.Serializable]
public class headbaloon : MonoBehaviour {
	public void  FixedUpdate (){
		
		rigidbody.AddForce(new Vector3(0, 700, 0)) ;
	}
}
