/*
 * Logs the Boo language version when the component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class Version : MonoBehaviour {
	public void Start() {
		Debug.Log(Boo.Lang.Builtins.BooVersion);
	}
}
