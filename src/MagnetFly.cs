/*
 * Pushes the rigidbody with a small random force every physics step, re-rolled every 0.5 to 1.5
 * seconds: x within ±0.4, y within ±0.1, z zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class MagnetFly : MonoBehaviour {
	
	protected Vector3 currentForce;
	
	public void Start(){
		StartCoroutine(UpdateForce());
	}
	
	public System.Collections.IEnumerator UpdateForce(){
		while(true){
			currentForce = new Vector3(
					Random.Range(-0.4f,0.4f),
					Random.Range(-0.1f,0.1f),
					0.0f
			);
			yield return(new WaitForSeconds(Random.value + 0.5f));
		}
		
	}
	
	public void FixedUpdate(){
		rigidbody.AddForce(currentForce);
		
	}
}
