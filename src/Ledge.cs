/*
 * Draws a ledge's outline in the Scene view by transforming the four corners of a unit square
 * through this object's transform and joining them in yellow. The transformed corners are cached
 * and rebuilt only when the local position, scale or rotation differs from the snapshot taken at
 * the last rebuild.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(BoxCollider))]
public class Ledge : Cornerbound
{
	/// <summary>
	/// Unit square around the local origin in the order bottom-left, top-left, top-right,
	/// bottom-right, so consecutive entries share an edge.
	/// </summary>
	[NonSerialized]
	private static readonly Vector3[] corners = new Vector3[]
	{
		new Vector3(-0.5f, -0.5f),
		new Vector3(-0.5f, 0.5f),
		new Vector3(0.5f, 0.5f),
		new Vector3(0.5f, -0.5f)
	};

	private Vector3[] _localCorners;

	private bool dirty;

	private Vector3 applied_position;

	private Vector3 applied_localScale;

	private Quaternion applied_rotation;

	private Vector3[] localCorners
	{
		get
		{
			// Despite the name, TransformPoint yields world-space points. The applied_* snapshot
			// is what OnDrawGizmos compares against.
			if (dirty || _localCorners == null || _localCorners.Length == 0)
			{
				applied_position = this.transform.localPosition;
				applied_localScale = this.transform.localScale;
				applied_rotation = this.transform.localRotation;
				_localCorners = new Vector3[4];
				foreach (object[] item in Builtins.enumerate(corners))
				{
					int index = RuntimeServices.UnboxInt32(item[0]);
					_localCorners[index] = this.transform.TransformPoint(corners[index]);
				}
			}
			return _localCorners;
		}
	}

	public void OnDrawGizmos()
	{
		bool changed = applied_position != this.transform.localPosition;
		if (!changed)
		{
			changed = applied_localScale != this.transform.localScale;
		}
		if (!changed)
		{
			changed = applied_rotation != this.transform.localRotation;
		}
		dirty = changed;
		Vector3[] localCorners = this.localCorners;
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(localCorners[0], localCorners[1]);
		Gizmos.DrawLine(localCorners[1], localCorners[2]);
		Gizmos.DrawLine(localCorners[2], localCorners[3]);
		Gizmos.DrawLine(localCorners[3], localCorners[0]);
	}
}
