/*
 * Polls every 0.1 seconds until a shared TouchController exists, then passes it this component and
 * its listener objects. Polling restarts after the controller is destroyed while the object stays
 * active.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TouchControllerListenerCache : MonoBehaviour {
    
    public GameObject[] listenerObjects;
    
    // Use this for initialization
    public void Awake () {
        StartCoroutine(LookForController());
    }
    
    public IEnumerator LookForController () {
		while (!TouchController.controller) {
				yield return new WaitForSeconds(0.1f);
		}
		TouchController controller = TouchController.controller;
		controller.AddListenersFromCache(this, listenerObjects);
    }
	
	public void OnControllerDestroyed () {
		if (this && gameObject.activeInHierarchy) {
			StartCoroutine(LookForController());
		}
	}
}
