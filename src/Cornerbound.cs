/*
 * Records a child's local position and scale and its parent's scale. UpdateTargetPos sorts the
 * recorded position into a quadrant around an offset. Awake, Reset and Update do nothing here.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
[ExecuteInEditMode]
public class Cornerbound : MonoBehaviour
{
	[HideInInspector]
	public Vector3 targetScale = default(Vector3);

	[HideInInspector]
	public Vector3 targetPos = Vector3.zero;

	[HideInInspector]
	public Vector3 parentScale = default(Vector3);

	[HideInInspector]
	public GameObject parent = default(GameObject);

	[HideInInspector]
	public bool doNotUseParentLossyScale = default(bool);

	[HideInInspector]
	public float zOffset = default(float);

	public CornerboundMode cornerMode = default(CornerboundMode);

	public virtual void Reset()
	{
	}

	public virtual void Awake()
	{
	}

	public Vector3 ParentScale()
	{
		// Uses the parent's lossy scale unless doNotUseParentLossyScale is set, in which case it
		// uses the parent's local scale. A parent transform is required.
		return (!doNotUseParentLossyScale) ? base.transform.parent.lossyScale : base.transform.parent.localScale;
	}

	public void UpdateParentScale()
	{
		parentScale = ParentScale();
	}

	public void UpdateTargetScale()
	{
		Vector3 localScale = base.transform.localScale;
		// The z scale is forced to 1 before it is recorded, so targetScale.z is always 1.
		localScale.z = 1f;
		base.transform.localScale = localScale;
		targetScale = base.transform.localScale;
	}

	public void UpdateTargetPos(Vector2 offset)
	{
		targetPos = base.transform.localPosition;
		if (!parent)
		{
			cornerMode = CornerboundMode.None;
		}
		else if (targetPos.x < offset.x && targetPos.y < offset.y)
		{
			cornerMode = CornerboundMode.DownLeft;
		}
		else if (targetPos.x < offset.x && targetPos.y > offset.y)
		{
			cornerMode = CornerboundMode.UpLeft;
		}
		else if (targetPos.x > offset.x && targetPos.y > offset.y)
		{
			cornerMode = CornerboundMode.UpRight;
		}
		else if (targetPos.x > offset.x && targetPos.y < offset.y)
		{
			cornerMode = CornerboundMode.DownRight;
		}
		else
		{
			// Every test is strict, so a position equal to the offset on x or y ends up None. For
			// example, offset (0,0) with position (0,2) gives None.
			cornerMode = CornerboundMode.None;
		}
	}

	public void Update()
	{
	}
}
