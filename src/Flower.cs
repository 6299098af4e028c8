/*
 * Pushes the flower's charge onto attractors that touch its trigger, switching between idle and
 * delivering animations, overlays and sounds. The trigger callbacks feed Target, which checks
 * eligibility and calls Deliver, and EndDeliver returns the flower to idle. The sound config is
 * retained in Awake and released in OnDestroy, and Start begins a looping idle sound on a
 * dedicated source.
 */
using UnityEngine;
using System;

[System.Serializable]
[RequireComponent(typeof(AudioSourcePool))]
[RequireComponent(typeof(exSpriteAnimation))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(exSprite))]
public class Flower : SceneBehaviour {
	public Charge deliverCharge = Charge.Negative;
	public float playerChargeDuration;
	public exSpriteAnimation deliverOverlay;
	public exSprite deliverOverlaySprite;
	public exSpriteAnimation idleOverlay;

	FlowerSounds localSoundConfig;
	SceneSounds sceneSounds;
	AudioSourcePool audioSources;

	protected FlowerState state;
	
	protected exSpriteAnimation animations;
	protected exSprite sprite;

	/// <summary>
	/// Throttles OnTriggerStay: Update re-arms this flag once 0.1 s have passed since the last
	/// processed stay, so a lingering body is retargeted about that often.
	/// </summary>
	bool checkTargetCollisions;
	float lastOnTriggerStayTime;

	Attractor deliveryTarget;

	public void OnTriggerEnter(Collider collider) {
		Target(collider.gameObject);
	}

	public void OnTriggerStay(Collider other) {
		if (checkTargetCollisions) {
			lastOnTriggerStayTime = Time.time;
			checkTargetCollisions = false;
			Target(other.gameObject);
		}
	}

	public void Target(GameObject go) {
		Attractor attractor = go.GetComponent<Attractor>();
		Player player = go.GetComponent<Player>();
		// An attractor qualifies if it is chargeable with a different charge, or if it is a
		// force-chargeable player whose grace period is zero or whose charge differs.
		if(attractor && (attractor.chargeable && deliverCharge != attractor.charge
                    || (player && player.CanGetForceCharged() && (player.forcedChargeGracePeriod == 0 || deliverCharge != attractor.charge)))) {
			if(state != FlowerState.Delivering) {
				animations.Play("deliver");
				deliverOverlaySprite.enabled = true;
				deliverOverlay.Play("deliver_overlay");
				idleOverlay.Stop();
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.deliverCharge, deliverCharge, SoundPriority.NearbyObject(transform.position), sceneSounds);
				state = FlowerState.Delivering;
			}
			deliveryTarget = attractor;
			Deliver();
		}
	}

	public void Deliver() {
		if(deliveryTarget) {
			Player p = deliveryTarget.GetComponent<Player>();
			// A player with a nonzero duration gets a timed force charge and remains the target.
			// Any other target takes the charge directly and is then cleared.
			if(p && playerChargeDuration != 0)
				p.SetForceCharge(deliverCharge, playerChargeDuration);
			else {
				deliveryTarget.SetCharge(deliverCharge);
				deliveryTarget = null;
			}
		}
	}
	
	public void EndDeliver() {
		state = FlowerState.Idle;
		animations.Play("idle");
		idleOverlay.Play("idle_overlay");
		deliverOverlay.Stop();
	}
	
	public void Awake() {
		localSoundConfig = SoundConfig.config.flower;
		localSoundConfig.Retain();

		audioSources = GetComponent<AudioSourcePool>();

		animations = GetComponentInChildren<exSpriteAnimation>();
		sprite = GetComponentInChildren<exSprite>();

		state = FlowerState.Idle;
	}

	public void OnDestroy() {
		localSoundConfig.Release();
	}

	public void Start() {
		sceneSounds = transform.root.GetComponent<SceneSounds>();

		AudioSource idleSource = audioSources.GetUnshared();
		idleSource.loop = true;
		SoundConfig.play(idleSource, localSoundConfig.idleCharge, deliverCharge, 1f, 1f, SoundPriority.Loop(transform.position), sceneSounds);
	}

	public void Update() {
		if(lastOnTriggerStayTime + 0.1f < Time.time)
			checkTargetCollisions = true;
	}
}
