/*
 * Each frame, reports how far its object has moved from where it was in Awake, scaled by
 * outputFactor, to an AnimationConnection under the index it got when registering; it unregisters
 * when destroyed.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationSource : MonoBehaviour
{
	public float outputFactor;

	public AnimationConnection ac;

	protected Vector3 startPos;

	protected Transform localTransform;

	protected int localIndex;

	public virtual void Awake()
	{
		localIndex = ac.AddSource(this);
		startPos = transform.position;
		localTransform = transform;
	}

	public virtual void OnDestroy()
	{
		if (ac)
		{
			ac.RemoveSource(this);
		}
	}

	public virtual void Update()
	{
		float distance = (localTransform.position - startPos).magnitude;
		ac.SetValue(localIndex, outputFactor * distance);
	}
}
