/*
 * Destroys itself in Awake; its pre-render hook is empty.
 */
using System;

using UnityEngine;

[Serializable]
public class IntroPS4Cam : MonoBehaviour {

	public void Awake() {
		Destroy(this);
	}

	public void OnPreRender() {
	}

}
