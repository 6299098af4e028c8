/*
 * Component with empty Start and Update, so attaching it changes no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class PharadeusFallaway : MonoBehaviour {

	public void Start () {
	}
	
	public void Update () {
	}
}
