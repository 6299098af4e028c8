/*
 * Draws the limits box as a yellow outline in the editor. Its four world-space corners are cached
 * and recomputed only when the transform's matrix changes.
 */
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof(BoxCollider))]
public class CameraLimits : MonoBehaviour {
	
	[System.NonSerialized]
	Transform _localTransform;
	public Transform localTransform {
		get {
			if (!_localTransform)
				_localTransform = transform;
			
			return _localTransform;
		}
	}
	
	[System.NonSerialized]
	Matrix4x4 appliedMat4x4;
	
	[System.NonSerialized]
	Vector3[] corners;
	
	public void OnDrawGizmos () {
		if (corners == null || appliedMat4x4 != localTransform.localToWorldMatrix) {
			appliedMat4x4 = localTransform.localToWorldMatrix;
			
			corners = new Vector3[4];
			
			int n;
			Vector2 corner;
			// Builtins.enumerate yields index/value pairs, so each local Vector2 corner is stored
			// at its index after being transformed to world space.
			foreach (object[] asd in Builtins.enumerate(MathOfPlanes.GetVertsFromBox(this))) {
				n = (int)asd[0];
				corner = (Vector2)asd[1];
				corners[n] = localTransform.TransformPoint(corner);
			}
		}
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(corners[0], corners[1]);
		Gizmos.DrawLine(corners[1], corners[2]);
		Gizmos.DrawLine(corners[2], corners[3]);
		Gizmos.DrawLine(corners[3], corners[0]);
	}
}
