/*
 * Draws a translucent yellow box gizmo over this object's area in the editor. It recomputes the
 * box's world center and size only when the transform's local-to-world matrix differs from the one
 * last used.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class CameraArea : MonoBehaviour
{
	[NonSerialized]
	private Transform _localTransform;

	[NonSerialized]
	private Matrix4x4 appliedMat4x4;

	[NonSerialized]
	private Vector2 dimensions;

	[NonSerialized]
	private Vector3 center;

	public Transform localTransform
	{
		get
		{
			if (!_localTransform)
			{
				_localTransform = base.transform;
			}
			return _localTransform;
		}
	}

	public void OnDrawGizmos()
	{
		if (!(appliedMat4x4 == localTransform.localToWorldMatrix))
		{
			appliedMat4x4 = localTransform.localToWorldMatrix;
			// box[0] and box[2] are used as opposite corners: their midpoint becomes the world
			// center, and their difference, scaled by lossyScale, becomes the size. The cube has
			// zero depth because z is dropped.
			Vector2[] box = MathOfPlanes.GetVertsFromBox(this);
			center = base.transform.TransformPoint(((Vector3)((box[0] + box[2]) / 2f)));
			dimensions = Vector2.Scale(((Vector2)base.transform.lossyScale), box[2] - box[0]);
		}
		Gizmos.color = new Color(0.5f, 0.5f, 0f, 0.3f);
		Gizmos.DrawCube(center, ((Vector3)dimensions));
	}
}
