/*
 * Keeps this object at its parent Predator's tracking position every frame. Awake requires the
 * parent transform to carry a Predator component.
 */
using System;
using UnityEngine;

[Serializable]
public class PredatorChildPosition : MonoBehaviour
{
	protected Predator localParent;

	public void Awake()
	{
		localParent = transform.parent.GetComponent<Predator>();
	}

	public void Update()
	{
		transform.position = localParent.TrackingPosition();
	}
}
