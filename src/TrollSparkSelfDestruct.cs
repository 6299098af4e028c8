/*
 * Destroys this object once the length of the watched sprite animation's default clip has passed
 * after Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrollSparkSelfDestruct : MonoBehaviour {
    public exSpriteAnimation animToWatch;

	// Use this for initialization
	public void Start () {
		// The clip length is used directly as the number of seconds to wait.
		float holdingInt = animToWatch.defaultAnimation.length;

		StartCoroutine (SelfDestruct (holdingInt));
	}
	
	public IEnumerator SelfDestruct (float waitLength) {
		yield return new WaitForSeconds (waitLength);
		Destroy (gameObject);
	}

	public void DirectExplosionOverride () {

	}
}
