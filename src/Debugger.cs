/*
 * Logs OnEnable, OnDisable, OnDestroy and Start with the component as context, so each message
 * points back to its object.
 */
using System;
using UnityEngine;

[Serializable]
public class Debugger : MonoBehaviour {
	public void OnEnable() {
		Debug.Log("OnEnable()", this);
	}

	public void OnDisable() {
		Debug.Log("OnDisable()", this);
	}

	public void OnDestroy() {
		Debug.Log("OnDestroy()", this);
	}

	public void Start() {
		Debug.Log("Start()", this);
	}

	public void Update() {
	}
}
