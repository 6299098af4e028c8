using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class PBDeactivator : MonoBehaviour, IPBListener {
	public bool skipFirstFrame;
	
	///<summary>
	///Called when PushButton() is called. I.e. this trigger has been activated.
	///</summary>
	public void OnPushButton () {
		if(skipFirstFrame)
			StartCoroutine(Waiter());
		else gameObject.SetActive(false);
	}
	
	public IEnumerator Waiter () {
		// Deactivation waits for the next physics step; the check covers the object being
		// destroyed meanwhile.
		yield return new WaitForFixedUpdate();
		if(gameObject)
			gameObject.SetActive(false);
	}
}
