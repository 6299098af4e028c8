/*
 * Egg that waits activateTimer, plays its Open clip, then chases the player horizontally while
 * extra downward acceleration is applied every frame. It blows up in one of two ways. Touching the
 * player explodes it at once. Otherwise SelfDestruct, started by WakeUp or by getting close, plays
 * a trigger animation and sound, lets it coast, and explodes 1.3 seconds later. The explosion
 * hides the egg body, plays particles and a sprite, grows the explodeZone sphere collider, and
 * destroys the egg once the particles stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

 
 [Serializable]
 [RequireComponent(typeof(Rigidbody))]
public class PharadeusEgg : MonoBehaviour {

	public float speed = 10f;
	public float activateTimer = 1f;
	
	public float liveTime = 3f;
	public float triggerDistance = 1f;

	public GameObject mainEggBody;
	public Animation mainEggAnimation;

	public GameObject explodeZone;
	public Transform explodeAnimParent;
	
	public ParticleSystem explodeParticles;
	public exSpriteAnimation explodeAnimForward;

	private FaradeusEggSounds localSoundConfig;
	private SceneSounds sceneSounds;

	private AudioSourcePool audioSources;
	private AudioSource activeAudioSource;

	private AudioSource moveSoundSource;

	bool follow = false;
	bool inertia = false;
	bool previousPosRight = false;
	bool selfDestructActive = false;

	bool exploding = false;
	
	float currentXVel = 0f;

	/// <summary>
	/// deltaTime × 60 is about 1 at 60 fps, so each frame adds a downward acceleration of about
	/// 9.81 × 2 = 19.62.
	/// </summary>
	float gravityMultiplier = 2.0f;
	
	SphereCollider expSphereCol;
	
	private Rigidbody localRigid;

	public void Awake() {
		audioSources = GetComponent<AudioSourcePool>();
		localSoundConfig = SoundConfig.config.egg;
		localRigid = rigidbody;
		StartCoroutine(WakeUp(activateTimer));
	}
	
	public void SetSceneSounds (SceneSounds ss) {
		sceneSounds = ss;
	}
	
	public void Update () {
		localRigid.AddForce(Vector3.down * 9.81f * gravityMultiplier * Time.deltaTime * 60, ForceMode.Acceleration);
	    if (selfDestructActive) {
            // Once a blast is pending, horizontal velocity is multiplied by deltaTime each frame
            // (about 1/60 at 60 fps), so sideways drift dies out almost at once.
            localRigid.velocity = localRigid.velocity = new Vector3((localRigid.velocity.x) * Time.deltaTime,localRigid.velocity.y,localRigid.velocity.z);
        }
        if (follow) {
			TurnToPlayer();
			transform.Translate(Vector3.right * speed * Time.deltaTime);
			CheckDistance();
		} else if (inertia) {
			transform.Translate(Vector3.right * speed * Time.deltaTime);
			// At 60 fps each frame keeps about 96% of the speed, so a speed of 10 falls below 1 in
			// roughly 55 frames and coasting ends.
			speed *= 1 - 2.5f * Time.deltaTime;
			if (speed < 1) {
				inertia = false;
			}
		}
		if(exploding){
			
			// The blast zone grows 18 units per second from radius 1. It passes 4.45 after about
			// 0.2 seconds, and its collider is then switched off.
			if(expSphereCol.radius <= 4.45f){	
				expSphereCol.radius = expSphereCol.radius + 18f*Time.deltaTime;
			}else{
				expSphereCol.enabled  = false;
			}			
			
			if(explodeParticles.isPlaying == false)
				Destroy(gameObject);
		}
	}

	/// <summary>
	/// Sets yaw to 0 or 180 so that translating along local right always moves the egg toward the
	/// player.
	/// </summary>
	public void TurnToPlayer () {
		Player player = Player.player;
		if (player) {
			if (player.transform.position.x > transform.position.x) {
				transform.eulerAngles = new Vector3(
					transform.eulerAngles.x,
					0,
					transform.eulerAngles.z
				);
				explodeAnimParent.position = new Vector3(
					explodeAnimParent.position.x,
					explodeAnimParent.position.y,
					-0.79863850f
				);
				if (previousPosRight != true) {
					previousPosRight = true;
				} else {
					currentXVel = rigidbody.velocity.x;
				}
			} else {
				transform.eulerAngles = new Vector3(
					transform.eulerAngles.x,
					180,
					transform.eulerAngles.z
				);
				explodeAnimParent.position = new Vector3(
					explodeAnimParent.position.x,
					explodeAnimParent.position.y,
					-0.79863850f
				);
				if (previousPosRight != false) {
					previousPosRight = false;
				} else {
					currentXVel = rigidbody.velocity.x;
				}
			}
		}
	}
	
	public void OnCollisionEnter (Collision col) {
		if(!exploding){
			Player player = col.gameObject.GetComponent(typeof(Player)) as Player;
			if (player) {
				// Skips the trigger phase. ExplodeAfterSeconds re-checks exploding after its wait,
				// so a blast already scheduled by SelfDestruct does not run twice.
				selfDestructActive = true;
				follow = false;
				StartCoroutine(ExplodeAfterSeconds(0));
			}
		}
	}
	
	public void CheckDistance () {
		Player player = Player.player;
		if (player) {
            var xdist = Mathf.Abs(player.transform.position.x - transform.position.x);
            if (xdist < triggerDistance)
            {
                // This runs every frame while following, so several SelfDestruct coroutines can
                // start. Only the first acts, because each one checks selfDestructActive.
                StartCoroutine(SelfDestruct(2f));
            }
		}
	}
	
	public IEnumerator SelfDestruct (float liveTime) {
		// The wait is liveTime − 2. From WakeUp with liveTime 3 that is 1 second; from
		// CheckDistance's 2 it is no wait at all.
		yield return new WaitForSeconds(liveTime - 2f);
		if (!selfDestructActive) {
			follow = false;
			inertia = true;
			mainEggAnimation.Play("Explode");
			selfDestructActive = true;
			SoundConfig.fade_out(gameObject, moveSoundSource);
			activeAudioSource = audioSources.GetIdle();
			SoundConfig.play(activeAudioSource, localSoundConfig.trigger, SoundPriority.NearbyObject(transform.position), sceneSounds);
			StartCoroutine(ExplodeAfterSeconds(1.3f));
		}
	}
	
	public IEnumerator ExplodeAfterSeconds (float delay) {
		yield return new WaitForSeconds(delay);
		if (exploding) {
			yield break;
		}
		
		if (activeAudioSource) {
			activeAudioSource.Stop();
		}
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>()) {
			// Renderers that carry a ParticleSystem stay on, so the explosion remains visible
			// while the egg body vanishes.
			if (renderer.GetComponent<ParticleSystem>() == null) {
				renderer.enabled = false;
			}
		}
		EnableAnimations();
		explodeParticles.Play();
		explodeAnimForward.PlayDefault();
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.explode, SoundPriority.NearbyObject(transform.position), sceneSounds);
		
		expSphereCol = explodeZone.GetComponent<SphereCollider>();
		expSphereCol.radius = 1.0f;
		expSphereCol.enabled = true;
		
		exploding = true;
	}
	
	public IEnumerator WakeUp (float delay) {
		yield return new WaitForSeconds(delay);
		mainEggAnimation.Play("Open");
		// Waits half the Open clip's length, so the open sound and movement begin midway through
		// the opening.
		yield return new WaitForSeconds(mainEggAnimation["Open"].length - (mainEggAnimation["Open"].length / 2f));
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.open, SoundPriority.NearbyObject(transform.position), sceneSounds);
		moveSoundSource = audioSources.GetIdle();
		SoundConfig.fade_in(gameObject, moveSoundSource, localSoundConfig.eggMoveCycle, SoundPriority.NearbyObject(transform.position), sceneSounds);
		follow = true;
		mainEggAnimation.Play("RunCycle");
		StartCoroutine(SelfDestruct(liveTime));
	}
	
	public void EnableAnimations(){
        float rot = UnityEngine.Random.value * 360; 
		((exSprite)explodeAnimForward.GetComponent(typeof(exSprite))).enabled = true;
		((Renderer)explodeAnimForward.GetComponent(typeof(Renderer))).enabled = true;
		((Transform)explodeAnimForward.GetComponent(typeof(Transform))).eulerAngles = new Vector3(
			((Transform)explodeAnimForward.GetComponent(typeof(Transform))).eulerAngles.x,
			((Transform)explodeAnimForward.GetComponent(typeof(Transform))).eulerAngles.y,
			rot
		);
	}
}
