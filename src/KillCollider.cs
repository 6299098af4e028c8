/*
 * Kills whatever collides with this object, provided the colliding rigidbody carries one of the
 * trigging types resolved in Lethal.Awake. Start fetches sceneSounds from the root for kill
 * sounds.
 */
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class KillCollider : Lethal
{
	public override void Awake()
	{
		base.Awake();
	}

	public void Start()
	{
		sceneSounds = (SceneSounds)((Component)this.transform.root).GetComponent<SceneSounds>();
	}

	public void OnCollisionEnter(Collision collision)
	{
		foreach (Type i in _triggingTypes)
		{
			Rigidbody othersRigidbody = collision.rigidbody;
			// Without an attached rigidbody this yields null and Kill is skipped. Each matching
			// type causes its own Kill call.
			Component triggingComponent = (!othersRigidbody) ? null : othersRigidbody.GetComponent(i);
			if ((Component)triggingComponent)
			{
				Kill(triggingComponent);
			}
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(this.transform.position, "Killzone.png", true);
	}
}
