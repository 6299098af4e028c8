/*
 * Moves an energy projectile along x toward stopTarget while keeping its y and z. Start plays the
 * spawn sound and the start clip, and GoToLoopAfter then swaps to the loop clip with a looping
 * sound that fades in. SlowDown turns on braking, which scales the speed down to zero over
 * secondsToZeroSpeed. Reaching zero speed, coming within 0.1 of the target's x, or an outside call
 * ends the projectile through DestroySelfAfterEnd. That method plays the disperse sound and the
 * end clip, then destroys the object after the clip.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class KingEnergyAttack : MonoBehaviour
{
	public exSpriteAnimation sprite;

	public float secondsToZeroSpeed;

	public Transform stopTarget;

	public float moveSpeed;

	private KingSounds localSoundConfig;

	private SceneSounds sceneSounds;

	private AudioSourcePool audioSources;

	private bool brakesOn;

	private bool move;

	private Rigidbody rigi;

	private float originalMoveSpeed;

	/// <summary>
	/// Fraction of originalMoveSpeed still left, going from 1 down to 0 while braking.
	/// </summary>
	private float accumulatedLoss;

	private AudioSource loopingAudioSource;

	public KingEnergyAttack()
	{
		this.moveSpeed = 10f;
		this.move = true;
		this.accumulatedLoss = 1f;
	}

	public virtual void Awake()
	{
		this.audioSources = base.GetComponent<AudioSourcePool>();
		// SoundConfig.config must already exist when this object wakes.
		this.localSoundConfig = SoundConfig.config.king;
		this.rigi = base.rigidbody;
		this.originalMoveSpeed = this.moveSpeed;
	}

	/// <summary>
	/// Only sounds started after this call use the given SceneSounds.
	/// </summary>
	public virtual void SetSceneSounds(SceneSounds ss)
	{
		this.sceneSounds = ss;
	}

	public virtual void Start()
	{
		SoundConfig.play(this.audioSources.GetIdle(), this.localSoundConfig.kingEnergyAttackSpawn, SoundPriority.NearbyObject(base.transform.position), this.sceneSounds);
		this.sprite.Play("KingLargeEnergyStart");
		base.StartCoroutine(this.GoToLoopAfter(this.sprite.GetAnimation("KingLargeEnergyStart").length));
	}

	public virtual IEnumerator GoToLoopAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		this.loopingAudioSource = this.audioSources.GetIdle();
		this.loopingAudioSource.loop = true;
		SoundConfig.fade_in(base.gameObject, this.loopingAudioSource, this.localSoundConfig.kingEnergyAttackLoop, SoundPriority.NearbyObject(base.transform.position), this.sceneSounds);
		this.sprite.Play("KingLargeEnergyLoop");
	}

	public virtual void SlowDown()
	{
		this.brakesOn = true;
	}

	public virtual void Update()
	{
		if (this.move)
		{
			if (this.brakesOn)
			{
				if (!(this.accumulatedLoss <= 0))
				{
					// Example: secondsToZeroSpeed 0.5 lowers the fraction by 2 per second, so
					// speed is half after 0.25 s and zero after 0.5 s.
					this.accumulatedLoss -= Time.deltaTime * (1f / this.secondsToZeroSpeed);
				}
				else
				{
					this.accumulatedLoss = 0;
					this.move = false;
					this.DestroySelfAfterEnd();
				}
				this.moveSpeed = this.originalMoveSpeed * this.accumulatedLoss;
			}
			this.Step();
			// Arrival is judged on x alone, with a 0.1-unit tolerance, which matches the x-only
			// movement.
			if (!(Mathf.Abs(base.transform.position.x - this.stopTarget.position.x) >= 0.1f))
			{
				this.move = false;
				this.DestroySelfAfterEnd();
			}
		}
	}

	public virtual void Step()
	{
		float stepDistance = Time.deltaTime * this.moveSpeed;
		this.MoveTowardsX(base.transform.position, this.stopTarget.position, stepDistance);
	}

	/// <summary>
	/// The speed argument is the maximum distance for this step; Step has already multiplied it by
	/// deltaTime.
	/// </summary>
	public virtual void MoveTowardsX(Vector3 current, Vector3 target, float speed)
	{
		Vector3 horizontalTarget = new Vector3(target.x, current.y, current.z);
		base.transform.position = Vector3.MoveTowards(current, horizontalTarget, speed);
	}

	public virtual void DestroySelfAfterEnd()
	{
		// An end before the start animation finishes cancels the pending loop and leaves
		// loopingAudioSource null.
		base.StopAllCoroutines();
		if (this.loopingAudioSource != null)
		{
			this.loopingAudioSource.Stop();
		}
		SoundConfig.play(this.audioSources.GetIdle(), this.localSoundConfig.kingEnergyAttackDisperse, SoundPriority.NearbyObject(base.transform.position), this.sceneSounds);
		this.sprite.Play("KingLargeEnergyEnd");
		base.StartCoroutine(this.WaitForDestruction(this.sprite.GetAnimation("KingLargeEnergyEnd").length));
	}

	public virtual IEnumerator WaitForDestruction(float delay)
	{
		yield return new WaitForSeconds(delay);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
