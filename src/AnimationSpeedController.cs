/*
 * Drives the playback speed of the object's default animation clip from a rigidbody's velocity,
 * updated on each physics step.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationSpeedController : MonoBehaviour
{
	public Rigidbody targetBody;

	public float speedFactor;

	private AnimationState localAnimationState;

	public AnimationSpeedController()
	{
		speedFactor = 1f;
	}

	public virtual float currentSpeed
	{
		get
		{
			Vector3 velocity = targetBody.velocity;
			// Only the x and y velocity parts are used; Math.Frsqrte's result on their squared sum
			// is scaled by speedFactor.
			return speedFactor * Math.Frsqrte(velocity.x * velocity.x + velocity.y * velocity.y);
		}
	}

	public virtual void Awake()
	{
		// Play runs first, so the clip's state is active before it is cached and given a speed.
		GetComponent<Animation>().Play();
		localAnimationState = GetComponent<Animation>()[GetComponent<Animation>().clip.name];
		UpdateSpeed();
	}

	public virtual void FixedUpdate()
	{
		UpdateSpeed();
	}

	public virtual void UpdateSpeed()
	{
		localAnimationState.speed = currentSpeed;
	}
}
