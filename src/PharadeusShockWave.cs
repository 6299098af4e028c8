/*
 * Moves two wave transforms apart each frame, the right one along its local +x and the left one
 * along its local −x, at speedOfDistortWave units per second. The whole object is destroyed after
 * lifeTimer seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PharadeusShockWave : MonoBehaviour {

	public float lifeTimer = 10f;
	public Transform rightShockWave;
	public Transform leftShockWave;
	
	public float speedOfDistortWave = 7.5f;

	public void Awake(){
		StartCoroutine(SelfDestruct());
	}
	
	public void Update () {
		rightShockWave.position = Vector3.MoveTowards(rightShockWave.position,(rightShockWave.position + rightShockWave.TransformDirection(new Vector3(1,0,0))),speedOfDistortWave * Time.deltaTime);
		leftShockWave.position = Vector3.MoveTowards(leftShockWave.position,(leftShockWave.position + leftShockWave.TransformDirection(new Vector3(-1,0,0))),speedOfDistortWave * Time.deltaTime);
	}
	
	public IEnumerator SelfDestruct(){
		yield return new WaitForSeconds(lifeTimer);
		Destroy(gameObject);
	}
}
