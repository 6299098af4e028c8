/*
 * Runs a Unity boss fight against a large eye-shaped orb as a timeline of delayed callbacks.
 * StartBossFight wakes it and starts a repeating eye beam. Shield-piece hits peel the shield until
 * SetStage(2) begins a spinning mega-beam charge. After that, touching the main body with a staff
 * hand raises currentCharge until OnEyeFullCharge calls SetStage(3), which costs one of three
 * lives. Most timed steps go through Delay, whose coroutine skips its callback while resetting is
 * set, so StopAllCoroutines and Reset cancel pending steps. Update turns the shared charge and
 * flags into overlay alphas, sounds, sclera texture offsets and shield rotation every frame.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class OrbBoss : SceneBehaviour
{
	[System.NonSerialized]
	public static OrbBoss boss;

	public bool testMode;
	/// <summary>
	/// Only honoured together with Application.isEditor; when both hold, the fight skips straight
	/// to the fall setup three seconds after the shield opens.
	/// </summary>
	public bool startAtFall;
	
	public OrbSecondaryMusicTrigger secondaryMusicController;
	
	public CameraRail fallingRail;
	public CameraRail mainRail;
	
	public Renderer[] eyeDiskScleraPieces; //use this to move the pupil
	
	public ShieldPiece[] outerLayerPieces;
	
	[System.Serializable]
	public class ColliderState
	{
		public Collider collider;
		public bool enabled;

		public ColliderState(Collider col, bool en)
		{
			collider = col;
			enabled = en;
		}
	}
	
	[System.Serializable]
	public class ShieldPiece
	{
		public Rigidbody rigidbody; //using the position of our rigidbodys to set the explosion force of each piece
		// rather than placing dummy game objects on the gorb outer shield
		public Transform forcePoint;
		
		public ParticleSystem particles; //dummy particles for using the explosion particles on shield break down
	}
	
	[System.Serializable]
	public class FlippableAttractor
	{
		/// <summary>
		/// Pairs an attractor with the charge it takes when switched on; switching off always sets
		/// Neutral rather than the opposite charge.
		/// </summary>
		public Attractor attractor;
		public Charge targetCharge;
		
		/// <summary>
		/// Optional: both switch methods skip it when it is unassigned.
		/// </summary>
		public GameObject fakeGlow;
		
		public void TurnOn()
		{
			attractor.SetCharge(targetCharge);
			if (fakeGlow)
				fakeGlow.SetActive(true);
		}
		
		public void TurnOff()
		{
			attractor.SetCharge(Charge.Neutral);
			if (fakeGlow)
				fakeGlow.SetActive(false);
		}
	}
	
	class DelayedCall : ICallable
	{
		readonly System.Action action;
		
		public DelayedCall(System.Action action)
		{
			this.action = action;
		}
		
		public object Call(object[] args)
		{
			action();
			return null;
		}
	}
	
	/// <summary>
	/// Degrees per second fed to Vector3.MoveTowards on the shield's Euler angles; several
	/// sequences overwrite it (50, -50, 1) and restore 30 afterwards.
	/// </summary>
	public float shieldRotateSpeed = 30; 
	public float outerLayerExplosionForce = 70; //multiplies the direction from the core of the gorb to the outer shield
	//pieces to determine the explosion direction
	public float eyeChargeMultiplier = 1;  //multiplies the rate at which we fill up the eye charge
	/// <summary>
	/// Seconds from the start of the fall sequence to the final eyelid close; the damage sound
	/// plays 0.5 s before that.
	/// </summary>
	public float lengthOfFallSequence = 10;
	
	public Renderer scleraOverlayRed;
	public Renderer scleraOverlayBlue;
	public Renderer mainBodyChargeOverlay;
	
	public Transform pupilIrisAnchor;
	
	public OrbPupil pupil;
	
	public Animation eyeShield;
	public Transform eyeShieldRoot;
	public Transform eyeShieldOuterRoot;
	
	public GameObject eyeBeam;
	
	public Animation eyeBeamAnim;
	
	public GameObject eyeMegaBeam;
	
	public Animation sidePushers;
	
	public OrbFallSpring springConstraint;
	
	public Animation fallEndLightFade;
	
	public GameObject[] thingsToDeleteAfterFallEnd; //boss arena and boss floor
	
	public exSpriteAnimation electricOrbAnimation;
	
	public ParticleSystem shakeParticles;
	public ParticleSystem loopingHurtParticles;
	public ParticleSystem fallingParticles;
	
	public exSpriteAnimation cable1;
	public exSpriteAnimation cable2;
	public exSpriteAnimation cable3;
	
	public exSpriteAnimation sparkExplosionLeft;
	public exSpriteAnimation sparkExplosionRight;
	public exSpriteAnimation sparkExplosionMid;
	
	public exSpriteAnimation dyingExplosion1;
	public exSpriteAnimation dyingExplosion2;
	
	public AudioSource frameRotationSource;
	public AudioSource damagePsshSource;
	
	/// <summary>
	/// Per-frame step for moving the eye-disk texture offsets; beams multiply it by 0.33 and later
	/// restore it from originalScleraSpeed.
	/// </summary>
	public float scleraMovementSpeed = 0.007f;
	
	OrbSounds localSoundConfig;
	SceneSounds sceneSounds;	
	
	AudioSourcePool audioSources;
	AudioSource spinningAttackSource;
	
	/// <summary>
	/// Material instances taken from eyeDiskScleraPieces in Awake, so offset changes apply to these
	/// renderers' own copies.
	/// </summary>
	private Material[] eyeDiskMats;
	
	private float scleraXTarget;
	private float scleraYTarget;
	
	private bool canMoveSclera = false;
	
	[HideInInspector]
	public bool bossActive = false;
	
	/// <summary>
	/// Decremented once per ShieldPieceExploded; reaching zero switches to stage 2. Reset puts it
	/// back to 4.
	/// </summary>
	int shieldPiecesLeft = 4;
	
	public OrbStaffReciever[] eyeStaffRecievers;
	
	bool rotateShield;
	bool outerShieldRotate = false;
	/// <summary>
	/// Gates OnTriggerStay charging and lowers the drain rate in Update from 14 to 4 per second
	/// while true.
	/// </summary>
	bool mainBodyCanRecieve;
	
	/// <summary>
	/// Set partway through the fall; while true, Update stops driving the red sclera alpha from
	/// charge, leaving the full alpha set by the fall sequence.
	/// </summary>
	bool falling;
	
	
	
	[HideInInspector]
	public bool rotateShieldPreBoss = false;
	
	public Animation magnetArms;
	
	/// <summary>
	/// Absolute Euler target for eyeShieldRoot that RotateShield moves toward; callers add 180 to z
	/// to request a half turn.
	/// </summary>
	Vector3 eyeShieldRotTarget = new Vector3(0, 0, 0);
	
	Vector3[] outerLayerOriginPositions;
	
	public GameObject floorKillField;
	public GameObject sidePusherObject;
	
	public Collider mainBodyKillZone;
	
	public Animation blackOverlay;
	
	public Animation chargeBeamAttack;
	
	public GameObject gorbIdleParent;
	
	public Animation gorbIdle;
	
	public Animation gorb;
	
	public ParticleSystem floorCrashSmoke;
	
	public ParticleSystem smokeParticles;
	public ParticleSystem chargeSmoke;
	
	public FlippableAttractor[] flippableMagnets;
	
	public exSpriteAnimation[] lightningOverlayArms;
	
	public ParticleSystem crashParticlesLeft;
	public ParticleSystem crashParticlesRight;
	
	Transform outerLayerPieceParent;
	
	float originalScleraSpeed;
	
	/// <summary>
	/// Accumulated staff charge: raised by OnTriggerStay, drained in Update, and read for overlay
	/// alphas, smoke rate and sound volume. Passing 50 triggers OnEyeFullCharge.
	/// </summary>
	float currentCharge = 0;
	
	/// <summary>
	/// Each SetStage(3) subtracts one; the values 2, 1 and 0 pick which cable breaks, and 0 ends
	/// the attack loop.
	/// </summary>
	int livesLeft = 3;
	
	Vector3 originalPosition;
	
	ColliderState[] colliderStates;
	
	/// <summary>
	/// While true, every pending Waiter drops its callback. Reset sets it and StartBossFight clears
	/// it.
	/// </summary>
	bool resetting;
	/// <summary>
	/// Set at the start of StartBossFight so TryStart cannot start a second fight before bossActive
	/// turns on.
	/// </summary>
	bool starting;
	
	Transform debrisSpawnPosition;
	List<GameObject> activeDebris;
	
	Camera _gorbCamera;
	
	public AudioSource beamSoundSource;
	
	/// <summary>
	/// Set only from the save-game check in Start; it makes StartBossFight a no-op and stops
	/// OnSceneExit from resetting.
	/// </summary>
	bool dead = false;
	
	public Camera gorbCamera {
		get {
			// Looks up Camera.main lazily and caches it; a destroyed camera compares false, so it
			// is fetched again.
			if (!_gorbCamera) _gorbCamera = Camera.main;
			return _gorbCamera;
		}
	}
	
	
	public void Awake()
	{
		// store collider states
		var enabledCollidersArray = gameObject.GetComponentsInChildren(typeof(Collider), true);
		colliderStates = new ColliderState[enabledCollidersArray.Length];
		for (var i = 0; i < enabledCollidersArray.Length; ++i) {
			var col = enabledCollidersArray[i] as Collider;
			colliderStates[i] = new ColliderState(col, col.enabled);
		}
		
		
		audioSources = GetComponent<AudioSourcePool>();
		localSoundConfig = SoundConfig.config.orb;
		originalPosition = transform.position;
		
		// Both sclera overlays start fully transparent; Update raises them once the fight is
		// active.
		var scleraColor = scleraOverlayRed.material.color;
		scleraColor.a = 0f;
		scleraOverlayRed.material.color = scleraColor;
		
		var scleraColor2 = scleraOverlayBlue.material.color;
		scleraColor2.a = 0f;
		scleraOverlayBlue.material.color = scleraColor2;
		// Must follow the audio and position setup; no member used by ResetAnimations depends on
		// them, but the sclera colour work above must precede it.
		ResetAnimations();
		originalScleraSpeed = scleraMovementSpeed;
		
		boss = this;
		
		eyeDiskMats = new Material[eyeDiskScleraPieces.Length];
		for (int i = 0; i < eyeDiskScleraPieces.Length; i++) {
			eyeDiskMats[i] = eyeDiskScleraPieces[i].material;
		}
		
		
		// The smoke system keeps playing with emission off, so later code only has to toggle
		// enableEmission and set emissionRate.
		chargeSmoke.Play();
		chargeSmoke.enableEmission = false;
		SetMainChargeAlpha(0);
		
		
		
		int outerLayerCount = outerLayerPieces.Length;
		outerLayerOriginPositions = new Vector3[outerLayerCount];
		for (var i = 0; i < outerLayerCount; i += 1) {
			// Local positions are stored so Reset can snap the shield pieces back after physics
			// has thrown them away.
			outerLayerOriginPositions[i] = outerLayerPieces[i].rigidbody.transform.localPosition;
		}
	}
	
	public void OnDestroy()
	{
		if (boss == this) boss = null;
	}
	
	public void StartBossFight()
	{
		// A defeated boss (flag set from the save in Start) cannot be restarted.
		if (dead) return;

		
		starting = true;
		
		OrbBlackout.instance.StartFight();
		secondaryMusicController.FadeInSecondaryMusic();
		
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.WakeUp, SoundPriority.Default, sceneSounds);
		
		gorb.Play("gorbAwaken");
		magnetArms.Play("magnetArmsAwaken");
		gorbIdleParent.animation.Play("gorbIdle");
		blackOverlay.Play("gorb light fade in");
		gorbCamera.animation.Play("Quake");
		
		// Magnets switch on one by one, each after a random delay of 0.5 to about 1.17 s, with a
		// brief flicker.
		StaticMagnetsTurnOn();
		
		foreach (var r in eyeStaffRecievers)
			r.StartBossFight();
			
		SetStage(1);
		
		resetting = false;
		// The eye shield opens at 0.5 s while the camera quake and wake-up animations run.
		Delay(0.5f, () => {
			eyeShield.Play("eyeShieldOpen");
		});
		
		// Pre-boss spin: at 1.4 s the frame heads for a half turn at 50 deg/s, reverses at 2.1 s,
		// and at 2.8 s speed returns to 30 and the target to zero.
		Delay(1.4f, () => {
				rotateShieldPreBoss = true;
				eyeShieldRotTarget = new Vector3( eyeShieldRoot.eulerAngles.x, eyeShieldRoot.eulerAngles.y, eyeShieldRoot.eulerAngles.z + 180 );
				shieldRotateSpeed = 50;
						Delay( 0.7f, () => { shieldRotateSpeed = -50; });
						Delay( 1.4f, () => { shieldRotateSpeed = 30; rotateShieldPreBoss = false; 
												frameRotationSource.Stop(); eyeShieldRotTarget = new Vector3(0,0,0); });
				});
				
				
		// Only once the open animation has finished does the eye start tracking, Update begin its
		// work, and 3 s later the first beam fire.
		Delay(eyeShield["eyeShieldOpen"].length, () => {
				canMoveSclera = true;
				bossActive = true; 
				pupil.StartMovement();
				Delay(3f, () => {
						// Editor shortcut: breaks the staff receivers, sets one life left, plays
						// the side pushers and two cable breaks, then runs the full-charge and
						// shield-launch steps as if two beams had been survived.
						if (startAtFall && Application.isEditor) {
							foreach (var r in eyeStaffRecievers) r.Explode();
							livesLeft = 1;
							sidePusherObject.animation.Play("SidePushers");
							cable1.PlayDefault();
							cable2.PlayDefault();
							OnEyeFullCharge();
							// set up as if the player survived two beams
							FakeGoToFall(); // dying
						} else {
							// Starts the self-repeating beam loop with a 2-second gap between
							// beams.
							BeamAttack(2);
						}
					});
				});
	}

	

	
	
	
	
	public void Reset()
	{
		ResetTransform();
		ResetAnimations();
		ResetEyeBeam();
		ResetEyeMegaBeam();
		StaticMagnetsReset();
		
		// Stopping coroutines here cancels every pending Delay; the resetting flag set further
		// down also blocks any Waiter that still resumes.
		StopAllCoroutines();
		secondaryMusicController.StopSecondaryMusic();
		
		shieldRotateSpeed = 30;
		
		OrbSparkController.controller.StopAllSparks();
		
		OrbBlackout.instance.ResetFight();
		
		FloorReset();
		
		// Undoes the fall's rail switch and resets the camera rotation left by quake animations.
		CameraController.LeaveRail(fallingRail);
		CameraController.controller.cam.animation.Play("QuakeRotationReset");
		
		springConstraint.GoOffline();
		
		frameRotationSource.Stop();
		damagePsshSource.Stop();
		
		shakeParticles.Stop();
		fallingParticles.Stop();
		
		if (beamSoundSource) beamSoundSource.Stop();
		if (spinningAttackSource) spinningAttackSource.Stop();
		
		livesLeft = 3;
		
		SetMainChargeAlpha(0);
		
		var scleraColor = scleraOverlayRed.material.color;
		scleraColor.a = 0f;
		scleraOverlayRed.material.color = scleraColor;
		
		var scleraColor2 = scleraOverlayBlue.material.color;
		scleraColor2.a = 0f;
		scleraOverlayBlue.material.color = scleraColor2;
		
		
		falling = false;
		rotateShieldPreBoss = false;
		chargeSmoke.enableEmission = false;
		mainBodyKillZone.enabled = false;
		
		resetting = true;
		
		mainBodyCanRecieve = false;
		
		currentCharge = 0;
		
		canMoveSclera = false;
		
		bossActive = false;
		
		starting = false;
		
		scleraXTarget = 0;
		scleraYTarget = 0;
		
		scleraMovementSpeed = 0.007f;
		
		shieldPiecesLeft = 4;
		
		eyeShieldRoot.eulerAngles = new Vector3(0,0,0);
		
		// Only z is zeroed on the outer root, keeping whatever x and y it has.
		var ones = eyeShieldOuterRoot.eulerAngles;
		ones.z = 0;
		eyeShieldOuterRoot.eulerAngles = ones;
		
		eyeShieldRotTarget = new Vector3(0,0,0);
		
		rotateShield = false;
		
		outerShieldRotate = false;
		
		int outerLayerCount = outerLayerPieces.Length;
		for (var i = 0; i < outerLayerCount; i += 1) {
			// Pieces are reactivated, made kinematic and placed back at their Awake positions,
			// undoing the launch in EndMegaBeamCharge or FakeGoToFall.
			outerLayerPieces[i].rigidbody.gameObject.SetActive(true);
			outerLayerPieces[i].rigidbody.useGravity = false;
			outerLayerPieces[i].rigidbody.isKinematic = true;
			outerLayerPieces[i].rigidbody.transform.localPosition = outerLayerOriginPositions[i];
		}
		
		// Restores every collider to its Awake state, including those disabled when the last life
		// was lost.
		foreach (var state in colliderStates)
			state.collider.enabled = state.enabled;
		
		//**Electric Orb Animation Phase******
		foreach (var l in lightningOverlayArms) { l.Stop(); l.SetDefaultSprite(); }
	}
	
	
	public void ResetSidePushers()
	{
		sidePusherObject.renderer.enabled = false;
		sidePusherObject.collider.enabled = false;
	}
	
	public void ResetEyeBeam()
	{
		eyeBeam.SetActive(false);
		// Fades the beam loop out only when a beam source has been assigned.
		if (beamSoundSource)
			SoundConfig.fade_out(gameObject, beamSoundSource);
	}
	
	public void ResetEyeMegaBeam()
	{
		// Also hides eyeBeam, so calling this alone clears both beams' visuals.
		eyeMegaBeam.animation.Play("MegaBeamReset");
		eyeBeam.SetActive(false);
	}
	
	public void ResetTransform() => transform.position = originalPosition;
	
	public void ResetAnimations()
	{
		magnetArms.Play("magnetArmsReset");
		eyeShield.Play("eyeShieldReset");
		gorbIdleParent.animation.Play("gorbIdleReset");
		blackOverlay.Play("gorb light fade out");
		gorb.Play("orbBossReset");
		sidePusherObject.animation.Play("SidePushersReset");
		floorKillField.animation.Play("floorKillFieldReset");
		eyeMegaBeam.animation.Play("MegaBeamReset");
		
		cable1.SetDefaultSprite();
		cable2.SetDefaultSprite();
		cable3.SetDefaultSprite();
	}

	public void Update()
	{
		// Runs before the bossActive check so the intro spin works during wake-up, before the
		// fight is marked active.
		if (rotateShieldPreBoss) RotateShield();
		
		if (bossActive) {
			
			
			///////////SCLERA CHARGE UP SPRITES/////////////
			if (!falling) {
				var scleraColor = scleraOverlayRed.material.color;
				// Red sclera reaches full opacity at a charge of 40; at 20 it is half visible.
				var x = currentCharge / 40;
				scleraColor.a = x;
				scleraOverlayRed.material.color = scleraColor;
			}
			
			// The body overlay is scaled against 100, so a charge of 50, the full-charge
			// threshold, shows at alpha 0.5.
			SetMainChargeAlpha(currentCharge / 100);
			
			var scleraColor2 = scleraOverlayBlue.material.color;
			// PingPong over 2.4 divided by 6 swings between 0 and 0.4, so the blue overlay pulses
			// between alpha 0.1 and 0.5 on a 4.8-second cycle.
			var y = 0.1f + Mathf.PingPong( Time.time, 2.4f ) / 6;
				
			scleraColor2.a = y;
			scleraOverlayBlue.material.color = scleraColor2;
			
			
			//////////////////////////////
			if (currentCharge > 0) {
				
				var source = damagePsshSource;
				source.loop = true;
				// Called every frame while charge is positive; the looping hiss volume follows
				// charge, for example 24/80 = 0.3, held within 0.1 to 0.5.
				SoundConfig.play(source, localSoundConfig.damagePssh, SoundPriority.Default, sceneSounds);
				damagePsshSource.volume = Mathf.Clamp(currentCharge / 80, 0.1f, 0.5f);
				
				chargeSmoke.emissionRate = currentCharge;
				// Drain per second: 14 normally, 4 while the body accepts charge, so charge fades
				// quickly once charging is no longer possible.
				var discharge = 14f;
				if (mainBodyCanRecieve) discharge = 4f;
				currentCharge -= Time.deltaTime*discharge;
				
				
				//**Electric Orb Animation Phase******
				if (currentCharge > 43 && !electricOrbAnimation.IsPlaying(string.Empty)) electricOrbAnimation.PlayDefault();
				
			} else if (damagePsshSource.isPlaying) {
				damagePsshSource.Stop();
			}
			
			
			
			// Each frame moves every eye-disk offset at most scleraMovementSpeed toward the target
			// from LookAtPlayerSclera.
			if (canMoveSclera) {
				
				LookAtPlayerSclera();
				var target = new Vector2(scleraXTarget, scleraYTarget);
				
				foreach (var m in eyeDiskMats) {
					m.mainTextureOffset = Vector2.MoveTowards(m.mainTextureOffset, target, scleraMovementSpeed);
				}
			}
			
			if (rotateShield) {
				RotateShield();
			} 
			// Used during the mega-beam charge: each frame the outer ring heads for a point 180
			// degrees ahead, so it spins continuously at shieldRotateSpeed.
			if (outerShieldRotate) {
				
				//**Electric Orb Animation Phase******
				if (!electricOrbAnimation.IsPlaying(string.Empty)) electricOrbAnimation.PlayDefault();
				
				
				var vec = new Vector3( eyeShieldOuterRoot.eulerAngles.x, eyeShieldOuterRoot.eulerAngles.y, eyeShieldOuterRoot.eulerAngles.z + 180 );
				eyeShieldOuterRoot.eulerAngles = Vector3.MoveTowards(eyeShieldOuterRoot.eulerAngles, vec, ( shieldRotateSpeed ) * Time.deltaTime );
			}
		}
	}
	
	public void RotateShield()
	{
		// Starts the looping frame-rotation sound only if it is not already playing, so repeated
		// calls do not restart it.
		if (!frameRotationSource.isPlaying) {
			var source = frameRotationSource;
			source.loop = true;
			SoundConfig.play(source, localSoundConfig.frameRotateLoop, SoundPriority.Default, sceneSounds);
		}
		// MoveTowards works on raw Euler components in the 0 to 360 range, so the turn runs toward
		// the numeric target rather than along the shortest arc.
		eyeShieldRoot.eulerAngles = Vector3.MoveTowards(eyeShieldRoot.eulerAngles, eyeShieldRotTarget, ( shieldRotateSpeed ) * Time.deltaTime );
		
		// Within 1 degree the rotation is considered done: the loop sound stops and the stop clunk
		// plays.
		if (Mathf.Abs(eyeShieldRoot.eulerAngles.z - eyeShieldRotTarget.z) < 1f) {
			rotateShield = false;
			frameRotationSource.Stop();
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.frameRotateStop, SoundPriority.Default, sceneSounds);
		}
	}
	
	public void LookAtPlayerSclera()
	{
		// Does nothing when no player exists, leaving the last targets in place.
		if (Player.player) {
			var tXDist = TargetXDist(Player.player.transform.position);
			var tYDist = TargetYDist(Player.player.transform.position);
			// Horizontal offset from the orb maps linearly to a texture offset of ±0.08 across ±12
			// units and is clamped beyond; 6 units gives 0.04.
			if (tXDist > 12) {
				scleraXTarget = 0.08f;
			} else if (tXDist < -12) {
				scleraXTarget = -0.08f;
			} else {
				scleraXTarget = tXDist*0.006666666f;
			}
			
			if (tYDist > 12) scleraYTarget =  0.08f;
			else if (tYDist < -12) scleraYTarget = -0.08f;
			else scleraYTarget = tYDist*0.006666666f;
		}
	}
	
	
	/// <summary>
	/// Signed world-space distance: positive when the target lies right of the orb.
	/// </summary>
	public float TargetXDist(Vector3 target)
	{
		float tXDist = 0;
		tXDist = target.x - transform.position.x;
		return tXDist;
	}
	
	/// <summary>
	/// Signed world-space distance: positive when the target lies above the orb.
	/// </summary>
	public float TargetYDist(Vector3 target)
	{
		float tYDist = 0;
		tYDist = target.y - transform.position.y;
		return tYDist;
	}
	
	/// <summary>
	/// Fires one beam and schedules the next, so it repeats until coroutines are stopped. Each
	/// cycle takes 0.1 + 3 + delay + 1.57 s; with delay 2 that is 6.67 s.
	/// </summary>
	public void BeamAttack(int delay)
	{
		ResetEyeBeam();
		eyeBeam.SetActive(true);
		
		eyeBeamAnim.animation.Play("fadeInBeam");
		
		pupil.MakePupilLarger();
		pupil.PauseJitter();
		pupil.LookAtMovementHalfSpeed();
		
		// Slows the eye tracking while the beam is on; restored to originalScleraSpeed 3.1 s
		// later.
		scleraMovementSpeed *= 0.33f;
		
		//set the eye beam to fade in turn on collider
		StartCoroutine(BeamFadeInn());
		
		// Captures the delay so the same gap is reused for every later cycle.
		var l = delay;
		Delay(0.1f, () => {
			SoundConfig.play(beamSoundSource, localSoundConfig.beam, SoundPriority.Default, sceneSounds);
			Delay(3f, () => { //undo our slow down effect
				pupil.ResumeMovement();
				scleraMovementSpeed = originalScleraSpeed;
				//reset the eye beam
				ResetEyeBeam();
				pupil.MakePupilSmaller();
				pupil.LookAtMovementNormalSpeed();
				pupil.ResumeJitter();
				Delay(l + 1.57f, () => { BeamAttack(l); });
			});
		});
	}
	
	/// <summary>
	/// Only clears the current beam and its sound; no repeat is scheduled.
	/// </summary>
	public void BeamAttackFalling(int delay)
	{
		ResetEyeBeam();
	}
	
	/// <summary>
	/// Raises the beam alpha by 0.015 every 0.02 s by restarting itself; from alpha 0 it needs 34
	/// steps (about 0.68 s) to reach 0.5, then snaps to 1 and enables the beam collider.
	/// </summary>
	public IEnumerator BeamFadeInn()
	{
		var mat = eyeBeam.renderer.material;
		var a = mat.color.a + 0.015f;
		var col = mat.color;
		col.a = a;
		mat.color = col;
		yield return new WaitForSeconds(0.02f);
		if (mat.color.a < 0.5f) StartCoroutine(BeamFadeInn());
		else {
			a = 1;
			col = mat.color;
			col.a = a;
			mat.color = col;
			eyeBeam.collider.enabled = true;
		}
	}
	
	
	
	public void SetStage(int stage)
	{
		// Every stage change first clears both beams.
		ResetEyeBeam();
		ResetEyeMegaBeam();
		
		if (stage == 1) {
			Delay(1.5f, () => { });
		} else if (stage == 2) {
			chargeSmoke.enableEmission = false;
			// Stage 2 cancels pending beam cycles and delayed steps before starting the mega-beam
			// charge.
			StopAllCoroutines();
			eyeShield.Play("eyeLidsOpen");
			StartMegaBeamCharge();
		} else if (stage == 3) {
			ResetEyeMegaBeam();
			eyeShield.Play("eyeLidsCloseHurt");
			magnetArms.Play("magnetArmsShake");
			magnetArms.Play("magnetArmsDown");
			// Each full charge costs a life; the remaining count picks which cable and spark
			// effects play.
			livesLeft -= 1;
			
			if (livesLeft == 2) {
				gorbCamera.animation.Play("Quake");
				shakeParticles.Play();
				sidePusherObject.animation.Play("SidePushers");
				
				cable1.PlayDefault();
				gorb.Play("LostCable1");
				
				sparkExplosionLeft.PlayDefault();
				ElectricalExplosionSound();
				
				OrbSparkController.controller.SparkOn(1);
			} else if (livesLeft == 1) {
				gorbCamera.animation.Play("Quake");
				shakeParticles.Play();
				
				cable2.PlayDefault();
				gorb.Play("LostCable2");
				
				sparkExplosionRight.PlayDefault();
				ElectricalExplosionSound();
				
				OrbSparkController.controller.SparkOn(2);
			} else if (livesLeft == 0) {
				// Last life: the magnets flicker off, eye tracking slows to 1/3.5, and every
				// collider captured in Awake is disabled.
				StaticMagnetsTurnOff();
				
				gorbCamera.animation.Play("Quake");
				shakeParticles.Play();
				
				gorb.Play("LostCable3");
				
				
				OrbSparkController.controller.SparkOn(3);
				
				scleraMovementSpeed /= 3.5f; 
				pupil.LookAtMovementFalling();
				
				foreach (var state in colliderStates)
					state.collider.enabled = false;
				
				
			}
			
			// With lives left, the floor kill field attack follows and leads back into beams and a
			// new charging window.
			if (livesLeft != 0) {
				FloorKillfieldAttack();
			}
		}
	}
	
	/// <summary>
	/// Timeline: half-turn the frame, turn the floor field on at 1.5 s, open the lids and beam at
	/// 3.5 s, then at 3.9 s stop rotating, turn the field off, raise the arms and let the body
	/// accept charge.
	/// </summary>
	public void FloorKillfieldAttack()
	{
		rotateShield = true;
		outerShieldRotate = false;
		eyeShieldRotTarget = new Vector3(eyeShieldRoot.eulerAngles.x, eyeShieldRoot.eulerAngles.y, eyeShieldRoot.eulerAngles.z + 180);
		Delay(1.5f, () => {
			floorKillField.animation.Play("floorKillFieldTurnOn");
			Delay(2f, () => { eyeShield.Play("eyeLidsOpen"); BeamAttack(1); });
			Delay(2.4f, () => {
						rotateShield = false;
						frameRotationSource.Stop();
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.frameRotateStop, SoundPriority.Default, sceneSounds);
						mainBodyCanRecieve = true;
						floorKillField.animation.Play("floorKillFieldTurnOff");
						magnetArms.Play("magnetArmsUp");
					});
		});
	}
	
	public void FloorKillfieldOnlineSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.floorKillfieldCharge, SoundPriority.Default, sceneSounds);
	}
	
	public void FloorKillfieldOfflineSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.floorKillfieldOff, SoundPriority.Default, sceneSounds);
	}
	
	
	public void ShieldPieceExploded() // called on explosion event in animation 
	{
		// A hit during the intro spin cancels it and restores normal speed and a zero target.
		if (this.rotateShieldPreBoss == true) {
			shieldRotateSpeed = 30;
			this.rotateShieldPreBoss = false;
			frameRotationSource.Stop();
			eyeShieldRotTarget = new Vector3(0, 0, 0);
		}
		
		
		// Cancels the running beam cycle and pending steps, so the replacement beam scheduled
		// below is the only one.
		StopAllCoroutines();
		ResetEyeBeam();
		
		smokeParticles.Play();
		
		shieldPiecesLeft--;
		
		if (shieldPiecesLeft <= 0) {
			StopAllCoroutines();
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.frameRotateStop, SoundPriority.Default, sceneSounds);
			frameRotationSource.Stop();
			
			rotateShield = false;
		
			pupil.WasHit();
			pupil.LookAtMovementNormalSpeed();
			pupil.ResumeJitter();
		
			scleraMovementSpeed = originalScleraSpeed;
			
			SetStage(2);
		} else {
			gorb.Play("DamageShake");
			
			rotateShield = true;
			outerShieldRotate = false;
			var rootZ = eyeShieldRotTarget.z+180;
			// Keeps the target inside 0 to 360 to match Euler angle readings: 270 + 180 = 450
			// becomes 90.
			if (rootZ > 360) rootZ -= 360;
			eyeShieldRotTarget = new Vector3(eyeShieldRotTarget.x, eyeShieldRotTarget.y, rootZ);
		}
		
		gorbCamera.animation.Play("Quake");
		magnetArms.Play("magnetArmsShake");
		eyeShield.Play("eyeLidsCloseHurt");


		if (shieldPiecesLeft >= 1) {
			// Gap for the restarted beam loop is 2 × pieces/4, truncated: 3 left gives 1.5 → 1, 2
			// gives 1, 1 gives 0.5 → 0.
			Delay(eyeShield["eyeLidsCloseHurt"].length, () => { var factor = 2f*(shieldPiecesLeft / 4f); BeamAttack((int)factor); });
		}
	}
	
	public void ShieldPieceExplosionSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.eyeShieldExplode, SoundPriority.Default, sceneSounds);
	}
	
	public void OnTriggerStay(Collider col)
	{
		// Charging works only in the windows opened by FloorKillfieldAttack and EndMegaBeamCharge,
		// and ends at OnEyeFullCharge.
		if (mainBodyCanRecieve) {
			var charge = col.GetComponent<StaffChargeHand>();
			if (charge) { 
				
				// Restarting the string-started timer on every stay call makes the shake end 0.15
				// s after contact stops.
				StopCoroutine("ShakeStopTimer");
				StartCoroutine("ShakeStopTimer");
				
				var camAnim = CameraController.controller.cam.animation;
				if (!gorb.IsPlaying("DamageLoop"))
					gorb.Play("DamageLoop");
				if (!camAnim.IsPlaying("QuakeLooping")) {
					camAnim.Play("QuakeLooping");
					camAnim["QuakeLooping"].enabled = true;
					
					loopingHurtParticles.transform.position = col.transform.position;
					loopingHurtParticles.enableEmission = true;
				}
				
				// Per-physics-step gain: at a fixed step of 0.02 with multiplier 1 that is 0.3, or
				// 15 per second; minus the drain of 4 it nets 11 per second, about 4.5 s to pass
				// 50. testMode multiplies by 5 only in the editor.
				var charging = 0.1f * (!testMode ? 1 : (Application.isEditor ? 5 : 1)) * eyeChargeMultiplier * 150 * Time.fixedDeltaTime; //this multiply is to compansate for 60fps versus 30 fps
				
				currentCharge += charging;
				chargeSmoke.enableEmission = true;
				
				// Calls OnEyeFullCharge; it clears mainBodyCanRecieve, so further stay calls stop
				// adding charge.
				if (currentCharge > 50) OnEyeFullCharge();
			}
		}
	}
	
	public IEnumerator ShakeStopTimer()
	{
		yield return new WaitForSeconds(0.15f);
		StopShake();
	}
	
	void StopShake()
	{
		var camAnim = CameraController.controller.cam.animation;
		camAnim.CrossFade("QuakeRotationReset", 0.1f);
		loopingHurtParticles.enableEmission = false;
		gorb.Play("orbBossReset");
	}
	
	public void OnEyeFullCharge()
	{
		mainBodyCanRecieve = false;
		
		eyeBeam.SetActive(false);
		
		// Clears the shake timer and pending beam steps before the stage change, then stops the
		// shake right away.
		StopAllCoroutines();
		StopShake();
		
		if (beamSoundSource) beamSoundSource.Stop();
		
		SoundConfig.play( audioSources.GetIdle(), localSoundConfig.gettingDamaged, SoundPriority.Default, sceneSounds );
		
		pupil.WasHit();
		pupil.LookAtMovementNormalSpeed();
		pupil.ResumeJitter();
		
		SetStage(3);
	}
	
	public void ElectricalExplosionSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.electricalExplosion, SoundPriority.Default, sceneSounds);
	}
	
	/// <summary>
	/// Timing hub: every delay is a coroutine on this behaviour, so StopAllCoroutines cancels all
	/// pending steps together.
	/// </summary>
	public void Delay(float delay, ICallable f)
	{
		StartCoroutine(Waiter(delay, f));
	}
	void Delay(float delay, System.Action f)
	{
		Delay(delay, new DelayedCall(f));
	}
	public IEnumerator Waiter(float delay, ICallable f)
	{
		yield return new WaitForSeconds(delay);
		// Skips the callback while resetting is set, so a wait that survives a reset cannot resume
		// the fight.
		if(!resetting) f.Call(new object[0]);
	}
	
	public override void OnSceneExit()
	{
		if (!dead)
			Reset();
	}
	
	
	public void SetVisibility(GameObject target, bool state)
	{
		// GetComponentsInChildren includes the target itself but skips inactive children.
		foreach (var r in target.transform.GetComponentsInChildren<Renderer>())
			r.enabled = state;
	}
	
	public void SetTangibility(GameObject target, bool state)
	{
		foreach (var r in target.transform.GetComponentsInChildren<Collider>())
			r.enabled = state;
	}
	
	public void SetMagnets(GameObject target, bool state)
	{
		// The true state always sets Positive; false sets Neutral.
		foreach (var a in target.transform.GetComponentsInChildren<Attractor>())
			if (state)
				a.SetCharge(Charge.Positive);
			else
				a.SetCharge(Charge.Neutral);
	}
	
	public void StartFallSequence()
	{
		// The body runs from inside a zero-second Delay; its StopAllCoroutines clears earlier beam
		// loops and pending steps, and every step after it is scheduled afresh.
		Delay(0f, () => {
			StopAllCoroutines();
			CameraController.EnterRail(fallingRail);
			CameraController.LeaveRail(mainRail);
			
			StartCoroutine(FakeLoopElectricAnimation());
			
			frameRotationSource.Stop();
			
			chargeSmoke.enableEmission = true;
			// Smoke keeps emitting at whatever rate the current charge gives when the fall starts.
			chargeSmoke.emissionRate = currentCharge;
			
			springConstraint.GoOnline();
			
			fallingParticles.Play();
			
			magnetArms.Play("magnetArmsFalling");
			
			//Play quake sfx in a loop until timer
			//is done
			StartCoroutine(RandomlyPlayCrashSound());
			
			
			Delay(1.4f, () => {
					
					pupil.StartMovement();
					eyeShield.Play("eyeLidsOpen");
					
					// From here Update leaves the red sclera alone, so the full alpha set just
					// below stays.
					falling = true;
					
					var l = 1.0f;
					var col = scleraOverlayRed.material.color;
					col.a = l;
					scleraOverlayRed.material.color = col;
					
					
					Delay(eyeShield["eyeLidsOpen"].length, () => { BeamAttack(1); });
			});
			
			// Ends at lengthOfFallSequence: the damage sound plays 0.5 s early, then all
			// coroutines stop (ending the crash and electric loops), the beam clears and input is
			// unblocked.
			Delay(lengthOfFallSequence-0.5f, () => {
					
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.gettingDamaged, SoundPriority.Default, sceneSounds);
					
					Delay(0.5f, () => {
							StopAllCoroutines();
							ResetEyeBeam();
							pupil.Reset();
							
							PlayerInputController.controller.BlockNone();
							eyeShield.Play("eyeLidsClose");
					});
			});
		});
	}
	
	public IEnumerator RandomlyPlayCrashSound()
	{
		// Waits a random 0 to 1.9 s; waits over 0.95 s pick the left crash particles, shorter ones
		// the right. It restarts itself until coroutines are stopped.
		var waitTime = UnityEngine.Random.value * 1.9f;
		yield return new WaitForSeconds(waitTime);
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.orbFalllingCrash, SoundPriority.Default, sceneSounds);
		CameraController.controller.cam.animation.Play("Quake");
		
		if (waitTime > 0.95f) crashParticlesLeft.Play();
		else crashParticlesRight.Play();
		
		StartCoroutine(RandomlyPlayCrashSound());

	}
	


	
	/// <summary>
	/// Replays the electric orb animation every time the named clip's length passes, until
	/// coroutines are stopped.
	/// </summary>
	public IEnumerator FakeLoopElectricAnimation()
	{
		electricOrbAnimation.PlayDefault();
		yield return new WaitForSeconds(electricOrbAnimation.GetAnimation("VoltWalkerBallOrb").length);
		StartCoroutine(FakeLoopElectricAnimation());
	}
	
	public void EndFallSequence()
	{
		//not much more has to be done
		//the player is left in the hand of the player
		//the sequence is taken control of by 
		//the cutscene controller... however there is
		//some culing logic that may have to be changed
		//during other development so it should be cleaned
		//up in the cutscene controller
		foreach (var g in thingsToDeleteAfterFallEnd)
			Destroy(g);
		
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.finalSmashIntoTower, SoundPriority.Default, sceneSounds);
		
		// Hands the sequence over to OlegOrbSequence with both rails, after destroying the arena
		// objects.
		OlegOrbSequence.controller.Play(fallingRail, mainRail);
	}
	
	public void FloorOpen()
	{
		OrbFloorController.controller.OpenFloor();
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.breakFloor, SoundPriority.Default, sceneSounds);
		
		CameraController.controller.cam.animation.Play("QuakeExtremeNoRot");
		floorCrashSmoke.Play();
		
		// The look reset runs 0.05 s after the floor opens rather than at once.
		Delay(0.05f, () => {
			ResetPlayerLook();
		});
		
	}
	
	public void ResetPlayerLook() => PlayerInputController.controller.ResetCameraLook();
	
	public void FloorReset() => OrbFloorController.controller.ResetFloor();
	
	public void CableMidBreak()
	{
		sparkExplosionMid.PlayDefault();
		ElectricalExplosionSound();
		cable3.PlayDefault();
	}
	
	public void DetachArms()
	{
		//floor falling part
		//GorbFallingStone is spawned from the main gameplay controller
		
	}
	
	//makes the gorb body rumble when the brick is the cutscene falls	
	public void SetDebrisLevel(int level)
	{
		// Stopping first restarts the quake from the beginning even if one is already running; the
		// level argument does not change the effect.
		CameraController.controller.cam.animation.Stop();
		CameraController.controller.cam.animation.Play("Quake");
		shakeParticles.Play();
	}
	
	public void EyelidsOpenSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.eyelidsOpen, SoundPriority.Default, sceneSounds);
	}
	public void EyelidsCloseSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.eyelidsClose, SoundPriority.Default, sceneSounds);
	}
	
	
	public void CloseEyeLids() => eyeShield.Play("eyeLidsClose");
	public void OpenEyeLids() => eyeShield.Play("eyeLidsOpen");
	public void ResetLookAtPosition() => pupil.ResetPupilPosition();
	
	
	public void OnBossDie()
	{
		//show the cutscene and the send the player to where he need to go
	}
	
	public void Start()
	{
		sceneSounds = transform.root.GetComponent<SceneSounds>();
		
		// If the save marks this boss defeated, the side pushers are posed at their final frame
		// and the whole object is deactivated.
		SavedGame.Load(state => {
			if ((state.defeatedBosses & Boss.GuerickesOrb) != 0) {
				dead = true;
				sidePusherObject.animation.Play("SidePushers");
				sidePusherObject.animation["SidePushers"].normalizedTime = 1;
				gameObject.SetActive(false);
			}
		});
	}
	
	public void TryStart()
	{
		// Blocks a restart while the fight is live, while StartBossFight is still in its wake-up,
		// or while the shield is opening.
		if (!bossActive && !starting && !eyeShield.IsPlaying("eyeShieldOpen"))
			StartBossFight();
	}
	
	public void SetMainChargeAlpha(float alpha)
	{
		// The overlay material has to expose a _TintColor property; only its alpha is changed.
		var c = mainBodyChargeOverlay.material.GetColor("_TintColor");
		c.a = alpha;
		mainBodyChargeOverlay.material.SetColor("_TintColor", c);
	}
	
	public void DyingExplosion1() => dyingExplosion1.PlayDefault();
	public void DyingExplosion2() => dyingExplosion2.PlayDefault();
	
	public void StaticMagnetsTurnOff()
	{
		for (int i = 0; i < flippableMagnets.Length; i++) {
			var index = i;
			// Each magnet flickers off, on, then off after a random 0.5 to about 1.17 s; the
			// TurnOn version mirrors this and ends on.
			Delay(0.5f + UnityEngine.Random.value / 1.5f, 
				() => { SoundConfig.play(audioSources.GetIdle(), localSoundConfig.magnetTurnOn, SoundPriority.Default, sceneSounds);flippableMagnets[index].TurnOff(); Delay(0.1f, () => { flippableMagnets[index].TurnOn(); Delay(0.2f, () => { flippableMagnets[index].TurnOff(); }); });
				});
		}
		
		// 0.3 s in, each lightning arm starts after its own random delay of up to 0.2 s.
		Delay(0.3f, () => {
			foreach (var l in lightningOverlayArms)
				Delay(0.2f*Random.value, () => { l.PlayDefault();});
		
		});
	}
	
	public void StaticMagnetsTurnOn()
	{
		for (int i = 0; i < flippableMagnets.Length; i++) {
			var index = i;
			Delay(0.5f + UnityEngine.Random.value / 1.5f, 
				() => { SoundConfig.play(audioSources.GetIdle(), localSoundConfig.magnetTurnOn, SoundPriority.Default, sceneSounds);flippableMagnets[index].TurnOn(); Delay(0.1f, () => { flippableMagnets[index].TurnOff(); Delay(0.2f, () => { flippableMagnets[index].TurnOn(); }); });
				});
		}
	}
	
	public void StaticMagnetsReset()
	{
		// Switches magnets off at once, unlike the delayed flicker versions.
		for (int i = 0; i < flippableMagnets.Length; i++) {
			flippableMagnets[i].TurnOff();
		}
	}

	
	public void StartMegaBeamCharge()
	{
		// The outer ring starts a slow continuous spin at 1 deg/s, and the spinning sound source
		// is kept so Reset can stop it.
		outerShieldRotate = true;
		shieldRotateSpeed = 1;
		
		spinningAttackSource = audioSources.GetIdle();
		SoundConfig.play(spinningAttackSource, localSoundConfig.spinningAttack, SoundPriority.Default, sceneSounds);
		gorb.Play("ChargeMegaBeam");
		
	}
	
	public void TurnOnMainBodyKillZone() => mainBodyKillZone.enabled = true;
	
	public void MegaBeamChargeUpSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.superBeamChargeUp, SoundPriority.Default, sceneSounds);
	}
	
	public void MegaBeamAttack()
	
	{
		// After 0.5 s the mega beam plays for its clip's length; then the charge ends, eye
		// tracking returns to normal and beams resume 2.57 s later.
		Delay(0.5f, () => {
			ResetEyeMegaBeam();
			Animation camAnim = CameraController.controller.cam.animation;
			camAnim.Play("QuakeLooping");
			eyeMegaBeam.SetActive(true);
			eyeMegaBeam.animation.Play("MegaBeam");
			pupil.MakePupilLarger();
			pupil.PauseJitter();
			pupil.LookAtMovementHalfSpeed();
			SoundConfig.play(beamSoundSource, localSoundConfig.superBeam, SoundPriority.Default, sceneSounds);
			scleraMovementSpeed *= 0.33f;
			Delay(eyeMegaBeam.animation["MegaBeam"].length, () => {
					SoundConfig.fade_out(gameObject, beamSoundSource);
					EndMegaBeamCharge();
					
					pupil.ResumeMovement();
					scleraMovementSpeed = originalScleraSpeed;
					
					ResetEyeMegaBeam();
					pupil.MakePupilSmaller();
					pupil.LookAtMovementNormalSpeed();
					pupil.ResumeJitter();
					
					OpenEyeLids();
					
					Delay(2.57f, () => { BeamAttack(1); }); 
			});
		});

	}
	
	public void EndMegaBeamCharge()
	{
		var camAnim = CameraController.controller.cam.animation;
		camAnim.CrossFade("QuakeRotationReset", 0.1f);
		gorb.Play("MegaBeamSpinDown");
		mainBodyKillZone.enabled = false;
		
		// After 2 s the spin stops, the body accepts charge again and the outer pieces are
		// launched outward.
		Delay(2f, () => {
				
				gorb.Stop();
				outerShieldRotate = false;
				mainBodyCanRecieve = true;
				shieldRotateSpeed = 30;
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.gettingDamaged, SoundPriority.Default, sceneSounds);
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.spinningPiecesFallOff, SoundPriority.Default, sceneSounds);
				gorb.Play("DamageShake");
			
			for (int i = 0; i < outerLayerPieces.Length; i++) {
				var index = i;
				outerLayerPieces[i].rigidbody.isKinematic = false;
				outerLayerPieces[i].rigidbody.useGravity = true;
				var point = outerLayerPieces[i].forcePoint.position;
				var target = point - eyeShieldOuterRoot.position;
				// Force grows with distance from the ring centre: a force point 2 units out gets 2
				// × 70 = 140.
				var force = target * outerLayerExplosionForce;
				outerLayerPieces[i].rigidbody.AddForce(force);
				
				//render off the pieces in a new method based off off a delay
				Delay(0.3f, () => { outerLayerPieces[index].particles.Play(); });
				// Particles play 0.3 s after launch; pieces are deactivated 4 s later until Reset
				// reactivates them.
				Delay(4f, () => { outerLayerPieces[index].rigidbody.gameObject.SetActive(false); });
			}
		});

	}
	
	public void FakeGoToFall()
	{
		
		// Same piece launch as EndMegaBeamCharge, but immediate and without changing spin, charge
		// or animation state.
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.spinningPiecesFallOff, SoundPriority.Default, sceneSounds);
		
		for (int i = 0; i < outerLayerPieces.Length; i++) {
			var index = i;
			outerLayerPieces[i].rigidbody.isKinematic = false;
			outerLayerPieces[i].rigidbody.useGravity = true;
			var point = outerLayerPieces[i].forcePoint.position;
			var target = point - eyeShieldOuterRoot.position;
			var force = target * outerLayerExplosionForce;
			outerLayerPieces[i].rigidbody.AddForce(force);
			
			//render off the pieces in a new method based off off a delay
			Delay(0.3f, () => { outerLayerPieces[index].particles.Play(); });
			Delay(4f, () => { outerLayerPieces[index].rigidbody.gameObject.SetActive(false); });
		}
		

	}	
}
