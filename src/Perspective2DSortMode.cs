/*
 * Sets the attached camera to orthographic transparency sorting on Awake, in edit mode too.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
[Serializable]
public class Perspective2DSortMode : MonoBehaviour {
	public void Awake() {
		camera.transparencySortMode = TransparencySortMode.Orthographic;
	}
}
