/// <summary>
/// Runs a three-phase boss encounter: a conveyor floor moved by physics every fixed step, a
/// repeating beam attack, and a scripted reaction each time an attractor object is killed by it.
/// FixedUpdate eases the floor speed toward the target that AccelerateTo sets, and wraps the
/// floor's local x into a repeating band. FernusBegin starts PlayerEnter, which hands off to
/// MainLoop; OnKill counts eaten attractors, and every third one plays the next phase, moving
/// currentState from first toward dead. Reset, called from Start and OnEnable, restores the resting
/// scene, or the defeated pose when the saved game marks this boss as beaten. MainLoop is started
/// by name in every case, so OnKill's StopCoroutine("MainLoop") can halt it.
/// </summary>
[System.Serializable()]
public class Fernus : LethalListener {
	/// <summary>
	/// Encounter phase. OnKill moves it from first to second to third, and then to dead after the
	/// third explosion sequence; Reset sets it back to first, or to dead for a beaten boss.
	/// </summary>
	[System.Serializable()]
	public enum FernusState { first=0, second=1, third=2, dead=3, }
	/// <summary>
	/// Easing curve FixedUpdate uses while currentSpeed.x differs from the target speed; each
	/// member has its own branch there.
	/// </summary>
	[System.Serializable()]
	public enum FloorAcceleration { Smooth=0, Spheric=1, Linear=2, Sudden=3, }
	/// <summary>
	/// Request passed to AccelerateTo. It holds an unscaled target speed, the seconds the change
	/// should take, and the curve to follow.
	/// </summary>
	[System.Serializable()]
	public class AccelerationOrder {
		/// <summary>
		/// Unscaled speed. AccelerateTo multiplies it by 150 * fixedDeltaTime to get a per-step
		/// distance; for example, 0.0667 with a 0.02 step gives about 0.2 local units per fixed
		/// step.
		/// </summary>
		private float _target_speed = (float)0;
        public float target_speed {
            get {
				return _target_speed;
			}
            set {
				_target_speed = value;
			}
            }
        /// <summary>
        /// Length of the change in seconds; AccelerateTo adds it to the current time to get
        /// endTime.
        /// </summary>
        private float _acceleration_seconds = (float)0;
        public float acceleration_seconds {
            get {
				return _acceleration_seconds;
			}
            set {
				_acceleration_seconds = value;
			}
            }
        private Fernus.FloorAcceleration _acceleration_method = Fernus.FloorAcceleration.Smooth;
        public Fernus.FloorAcceleration acceleration_method {
            get {
				return _acceleration_method;
			}
            set {
				_acceleration_method = value;
			}
            }
		public AccelerationOrder() {
			_target_speed = (float)0;
			_acceleration_seconds = (float)0;
			_acceleration_method = Fernus.FloorAcceleration.Smooth;
		}
	}
	/// <summary>
	/// Same shape as FieldSpec: an optional base transformation plus a post matrix that defaults to
	/// identity.
	/// </summary>
	[System.Serializable()]
	public class KillZoneSpec {
		private UnityEngine.Matrix4x4 _custom_post_transformation = UnityEngine.Matrix4x4.identity;
        public UnityEngine.Matrix4x4 custom_post_transformation {
            get {
				return _custom_post_transformation;
			}
            set {
				_custom_post_transformation = value;
			}
            }
		private CompilerGenerated.akg _base_transformation = null;
        public CompilerGenerated.akg base_transformation {
            get {
				return _base_transformation;
			}
            set {
				_base_transformation = value;
			}
            }
		public KillZoneSpec() {
			_custom_post_transformation = UnityEngine.Matrix4x4.identity;
			_base_transformation = null;
		}
	}
	/// <summary>
	/// Input to Create. A null base_transformation or an identity custom_post_transformation counts
	/// as "not set", so the projection keeps its own value for that field.
	/// </summary>
	[System.Serializable()]
	public class FieldSpec {
		private UnityEngine.Matrix4x4 _custom_post_transformation = UnityEngine.Matrix4x4.identity;
        public UnityEngine.Matrix4x4 custom_post_transformation {
            get {
				return _custom_post_transformation;
			}
            set {
				_custom_post_transformation = value;
			}
            }
		private CompilerGenerated.akg _base_transformation = null;
        public CompilerGenerated.akg base_transformation {
            get {
				return _base_transformation;
			}
            set {
				_base_transformation = value;
			}
            }
		public FieldSpec() {
			_custom_post_transformation = UnityEngine.Matrix4x4.identity;
			_base_transformation = null;
		}
	}
	/// <summary>
	/// Prefab that Create instantiates for each beam projection.
	/// </summary>
	public FieldProjection fieldProjection;
	public UnityEngine.GameObject fernusCone;
	public UnityEngine.Transform fieldSource;
	/// <summary>
	/// Conveyor body. FixedUpdate moves it with MovePosition and wraps its local x between
	/// centerPiecePos and centerPiecePos + distance.
	/// </summary>
	public UnityEngine.Rigidbody floor;
	public Fernus.FloorAcceleration floorAcceleration;
	/// <summary>
	/// When true, the defeat sequence loads the "EndDemo" level and disables the camera instead of
	/// staying in the scene.
	/// </summary>
	public bool loadDemoMovieAtEnd = true;
	public FernusEntrance fernusEntrance;
	public Fade skygge;
	public UnityEngine.GameObject leftEye;
	public UnityEngine.GameObject rightEye;
	public exSpriteAnimation[] mouthExplosions;
	public Fade light1_1;
	public Fade light1_2;
	public Fade light2_1;
	public Fade light2_2;
	public Fade light3_1;
	public Fade light3_2;
	public Fade light4_1;
	public Fade light4_2;
	public UnityEngine.GameObject headLightLeft;
	public UnityEngine.GameObject headLightRight;
	public exSpriteAnimation[] jawAnimations;
	public exSpriteAnimation[] darkJawAnimations;
	public UnityEngine.GameObject mouthClosed;
	public UnityEngine.GameObject mouthOpen;
	public UnityEngine.GameObject mouthDead;
	public UnityEngine.GameObject mouthFlames;
	public UnityEngine.GameObject backFlames;
	public UnityEngine.GameObject face;
	public AmbienceTrigger fernusStart;
	public AmbienceTrigger fernusSnore;
	public AmbienceTrigger fernusAccelerate1;
	public AmbienceTrigger fernusAccelerate2;
	public AmbienceTrigger fernusEnd;
	public UnityEngine.GameObject leftKillField;
	public UnityEngine.GameObject leftKillField2;
	public UnityEngine.GameObject leftKillField3;
	public UnityEngine.GameObject furnaceDoorTop;
	public UnityEngine.GameObject furnaceDoorBottom;
	public UnityEngine.GameObject rightUpperDoor;
	public UnityEngine.Transform lava;
	public UnityEngine.GameObject lavalight;
	public Spawner spawner;
	public UnityEngine.GameObject flameParticles;
	public UnityEngine.GameObject flameParticlesGround;
	public UnityEngine.GameObject flameKillzone;
	public UnityEngine.Collider mouth;
	/// <summary>
	/// True from the moment an attractor is accepted until MainLoop restarts. OnKill ignores
	/// attractors while it is set, so a second coal cannot start a chew that overlaps the first.
	/// </summary>
	private bool eating = false;
	/// <summary>
	/// Number of attractors eaten in the current phase. The third one triggers the phase sequence
	/// and resets it to 0; a player death also resets it.
	/// </summary>
	public int coalEaten = (int)0;
	public UnityEngine.GameObject ovenFlame;
	public UnityEngine.AudioSource ovenSound;
	public UnityEngine.AudioSource mouthSoundSource;
	public UnityEngine.AudioSource bodySoundSource;
	public AutotileAnimation conveyorBeltsAutotile;
	/// <summary>
	/// Divisor in the currentSpeed setter that tunes the belt sprite frame rate against the floor
	/// speed.
	/// </summary>
	public float beltRelativeSpriteAnimationSpeed;
	public FernusSounds localSoundConfig;
	private SceneSounds sceneSounds;
	public AudioSourcePool audioSources;
	public UnityEngine.Texture[] mouthOpenDamageTextures;
	public UnityEngine.Texture[] mouthClosedDamageTextures;
	public UnityEngine.Texture[] faceDamageTextures;
	public DimmableLight ovenLight;
	public Fade fakeOvenLight1;
	public UnityEngine.GameObject fakeOvenLight2;
	public UnityEngine.BoxCollider[] headColliders;
	public UnityEngine.BoxCollider[] headKillZones;
	public UnityEngine.GameObject[] smoke;
	public UnityEngine.GameObject[] blackSmoke;
	public UnityEngine.ParticleSystem[] chewSmoke;
	/// <summary>
	/// Projections created by Create. MainLoop waits while this list is non-empty, and CleanUp
	/// destroys and clears the list.
	/// </summary>
	protected System.Collections.Generic.List<UnityEngine.GameObject> fieldProjections = new System.Collections.Generic.List<UnityEngine.GameObject>();
	protected System.Collections.Generic.List<UnityEngine.GameObject> killZoneProjections = new System.Collections.Generic.List<UnityEngine.GameObject>();
	/// <summary>
	/// Speed at the start of the current acceleration; FixedUpdate interpolates from here to
	/// targetSpeed.
	/// </summary>
	protected float originalSpeed = (float)0;
	protected UnityEngine.Vector3 _currentSpeed = UnityEngine.Vector3.zero;
	/// <summary>
	/// Per-fixed-step target speed, already scaled by AccelerateTo.
	/// </summary>
	protected float targetSpeed = (float)0;
	protected float startTime = (float)0;
	protected float endTime = (float)0;
	protected float duration = (float)0;
	/// <summary>
	/// Floor's local x recorded in Awake; it is the lower edge of the wrap band.
	/// </summary>
	protected float centerPiecePos = (float)0;
	/// <summary>
	/// Width of the wrap band, set in Awake to one tenth of the floor's local x scale.
	/// </summary>
	protected float distance = (float)0;
	protected Fernus.FloorAcceleration acceleration_method = Fernus.FloorAcceleration.Smooth;
	/// <summary>
	/// Lazily filled from Camera.main by the fernusCamera property.
	/// </summary>
	private UnityEngine.Camera _fernusCamera = null;
	protected Fernus.FernusState currentState = Fernus.FernusState.first;
	/// <summary>
	/// Raises the lava 0.3 world units on each eaten attractor; Reset puts it back at a fixed start
	/// position.
	/// </summary>
	public void MoveLava() {
		lava.position = lava.position + (UnityEngine.Vector3.up * (float)0.3);
	}
	/// <summary>
	/// Deactivates the cone, destroys every entry still alive (destroyed Unity objects test false
	/// and are skipped), then empties the list so MainLoop's wait on fieldProjections.Count can
	/// end. The cone is turned off even when the list is already empty.
	/// </summary>
	public void CleanUp(System.Collections.Generic.List<UnityEngine.GameObject> list) {
		fernusCone.gameObject.SetActive(false);
		foreach (UnityEngine.GameObject go in list) {
			if (go) {
				UnityEngine.Object.Destroy(go);
			}
		}
		list.Clear();
	}
	public void CleanUpFieldProjections() {
		CleanUp(fieldProjections);
	}
	public void CleanUpKillZoneProjections() {
		CleanUp(killZoneProjections);
	}
	public void CleanUpAll() {
		CleanUpFieldProjections();
		CleanUpKillZoneProjections();
	}
	/// <summary>
	/// Per-fixed-step floor displacement. Only x is ever set; y is always 0.
	/// </summary>
	public UnityEngine.Vector3 currentSpeed {
		get {
			return _currentSpeed;
		}
		set {
			_currentSpeed = value;
			// Keeps the belt sprite animation in step with the floor. For example, with
			// fixedDeltaTime 0.02, x = 0.2 and a relative speed of 1, the frame duration is
			// 0.249999 / 0.2 ≈ 1.25. If x is 0, the float division gives infinity rather than
			// throwing.
			conveyorBeltsAutotile._frameDuration = ((float)12.49995 * UnityEngine.Time.fixedDeltaTime) / (value.x * beltRelativeSpriteAnimationSpeed);
		}
	}
	public void FixedUpdate() {
		// Wraps the floor back into [centerPiecePos, centerPiecePos + distance) by whole multiples
		// of distance. With centerPiecePos 0 and distance 2: x = 5.3 gives Floor(2.65) * 2 = 4, so
		// x becomes 1.3; x = -0.5 gives Floor(-0.25) * 2 = -2, so x becomes 1.5.
		float xOffset = (float)0;
		if (floor.transform.localPosition.x > (centerPiecePos + distance)) {
			xOffset = UnityEngine.Mathf.Floor(((floor.transform.localPosition.x - centerPiecePos) / distance)) * distance;
		} else if (floor.transform.localPosition.x < centerPiecePos) {
			xOffset = UnityEngine.Mathf.Floor(((floor.transform.localPosition.x - centerPiecePos) / distance)) * distance;
		}
		float newOffset = floor.transform.localPosition.x - xOffset;
		UnityEngine.Vector3 floorPosition = floor.transform.localPosition;
		floorPosition.x = newOffset;
		floor.transform.localPosition = floorPosition;
		// Easing runs only while the speed differs from the target. Linear and Sudden land exactly
		// on targetSpeed once t reaches 1, and that ends the easing.
		if (currentSpeed.x != targetSpeed) {
			// Fraction of the acceleration time that has passed, clamped to 0..1 so late frames
			// stop at the target.
			float t = UnityEngine.Mathf.Clamp01(((UnityEngine.Time.time - startTime) / (endTime - startTime)));
			if (acceleration_method == Fernus.FloorAcceleration.Smooth) {
				// SmoothStep returns an eased value between startTime and endTime for fraction t.
				// Subtracting startTime and dividing by duration turns it back into a 0..1 weight
				// for blending originalSpeed with targetSpeed.
				float speed_t = UnityEngine.Mathf.Clamp01(((UnityEngine.Mathf.SmoothStep(startTime, endTime, t) - startTime) / duration));
				currentSpeed = new UnityEngine.Vector3(((originalSpeed * ((float)1 - speed_t)) + (targetSpeed * speed_t)), (float)0);
			} else if (acceleration_method == Fernus.FloorAcceleration.Spheric) {
				currentSpeed = UnityEngine.Vector3.Slerp(new UnityEngine.Vector3(originalSpeed, (float)0), new UnityEngine.Vector3(targetSpeed, (float)0), t);
			} else if (acceleration_method == Fernus.FloorAcceleration.Linear) {
				currentSpeed = (new UnityEngine.Vector3(originalSpeed, (float)0) * ((float)1 - t)) + (new UnityEngine.Vector3(targetSpeed, (float)0) * t);
			} else if (acceleration_method == Fernus.FloorAcceleration.Sudden) {
				currentSpeed = new UnityEngine.Vector3(targetSpeed, (float)0);
			}
		}
		// Moves the body by currentSpeed in the parent's local space every fixed step, going
		// through the Rigidbody so physics contacts such as objects riding the belt are carried
		// along.
		floor.MovePosition(floor.transform.parent.TransformPoint((floor.transform.localPosition + currentSpeed)));
	}
	/// <summary>
	/// Starts a new acceleration from the current x speed. FixedUpdate does the actual easing over
	/// the following fixed steps, so calling this again mid-change restarts from whatever speed has
	/// been reached.
	/// </summary>
	public void AccelerateTo(Fernus.AccelerationOrder order) {
		originalSpeed = currentSpeed.x;
		targetSpeed = ((order.target_speed * (float)150) * UnityEngine.Time.fixedDeltaTime);
		startTime = UnityEngine.Time.time;
		duration = order.acceleration_seconds;
		endTime = (startTime + duration);
		acceleration_method = order.acceleration_method;
	}
	/// <summary>
	/// Turns the cone on and spawns a projection at this object's pose. Only the spec fields that
	/// are set override the prefab's. Update is called once so the projection is correct before its
	/// first frame, and the object is recorded for CleanUpFieldProjections.
	/// </summary>
	public FieldProjection Create(Fernus.FieldSpec spec) {
		fernusCone.gameObject.SetActive(true);
		FieldProjection projection = (FieldProjection)(UnityEngine.Object.Instantiate(fieldProjection, transform.position, transform.rotation));
		if (spec.base_transformation != null) {
			projection.baseTransformation = spec.base_transformation;
		}
		if (! spec.custom_post_transformation.isIdentity) {
			projection.customPostTransformation = spec.custom_post_transformation;
		}
		projection.Update();
		fieldProjections.Add(projection.gameObject);
		return projection;
	}
	/// <summary>
	/// Returns the cached main camera, looking it up again whenever the cache is null or the camera
	/// was destroyed.
	/// </summary>
	public UnityEngine.Camera fernusCamera {
		get {
			if (! _fernusCamera) {
				_fernusCamera = UnityEngine.Camera.main;
			}
			return _fernusCamera;
		}
	}
	/// <summary>
	/// Hides the mouth explosions, records the floor's wrap band, and picks up the sound config,
	/// audio pool and belt frame-rate override before any movement or sound code runs.
	/// </summary>
	public void Awake() {
		foreach (exSpriteAnimation explosion in mouthExplosions) {
			explosion.gameObject.renderer.enabled = false;
		}
		centerPiecePos = floor.transform.localPosition.x;
		distance = (floor.transform.localScale.x * (float)0.1);
		localSoundConfig = SoundConfig.config.fernus;
		audioSources = (AudioSourcePool)(GetComponent(typeof(AudioSourcePool)));
		conveyorBeltsAutotile.useFramerateOverride = true;
	}
	/// <summary>
	/// Forces the next phase at once. Setting coalEaten to 3 makes OnKill's increment reach the
	/// phase threshold, and the fresh object carries a BasicAttractor, so OnKill takes the
	/// attractor branch; that branch is skipped if eating is still true. OnKill reads the
	/// components before its first yield, which runs during StartCoroutine, so they are read before
	/// the Destroy below.
	/// </summary>
	public void IncreaseState() {
		animation.Stop();
		StopAllCoroutines();
		CleanUpFieldProjections();
		coalEaten = (int)3;
		UnityEngine.GameObject hurtGameObject = new UnityEngine.GameObject();
		UnityEngine.Object.Instantiate(hurtGameObject, UnityEngine.Vector3.one, UnityEngine.Quaternion.identity);
		hurtGameObject.AddComponent(typeof(ChargeSoundEmitter));
		hurtGameObject.AddComponent(typeof(AudioSourcePool));
		hurtGameObject.AddComponent(typeof(UnityEngine.BoxCollider));
		hurtGameObject.AddComponent(typeof(Attractor));
		hurtGameObject.AddComponent(typeof(BasicAttractor));
		StartCoroutine(OnKill(hurtGameObject));
		UnityEngine.Object.Destroy(hurtGameObject);
	}
	/// <summary>
	/// Reacts to an object this listener killed. An attractor, when no chew is in progress, is
	/// "eaten": fewer than three leads to a chew and a MainLoop restart after 3 seconds, while the
	/// third runs the long sequence for the current phase. A killed player resets the whole
	/// encounter.
	/// </summary>
	public override System.Collections.IEnumerator OnKill(UnityEngine.GameObject killedObject) {
		BasicAttractor attractor = (BasicAttractor)(killedObject.GetComponent(typeof(BasicAttractor)));
		Player player = (Player)(killedObject.GetComponent(typeof(Player)));
		// The eating check drops attractors that arrive during a chew or phase sequence; MainLoop
		// clears the flag when it restarts.
		if (attractor && (eating == false)) {
			MoveLava();
			if (lavalight) {
				lavalight.animation.Play("Lavalight animation");
			}
			coalEaten += 1;
			SoundConfig.fade_out(gameObject, mouthSoundSource);
			// Halts the beam loop; this works because MainLoop is always started by name.
			StopCoroutine("MainLoop");
			// Disables the mouth collider so nothing more is caught until MainLoop turns it back
			// on.
			mouth.enabled = false;
			eating = true;
			mouthClosed.SetActive(true);
			mouthOpen.SetActive(false);
			// Third coal: play the phase sequence that matches currentState. Lights 1 to 3 fade in
			// one step at a time over about 2.2 seconds, except in the third phase.
			if (coalEaten >= 3) {
				StartCoroutine(ExplodeMouth());
				coalEaten = (int)0;
				CleanUpFieldProjections();
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.chew, SoundPriority.Default, sceneSounds);
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.hot, SoundPriority.Default, sceneSounds);
				animation.CrossFade("Chew5");
				PlayChewSmoke();
				yield return new UnityEngine.WaitForSeconds((float)0.2);
				if (currentState != Fernus.FernusState.third) {
					light1_1.FadeInn();
					light1_2.FadeInn();
				}
				yield return new UnityEngine.WaitForSeconds((float)1);
				if (currentState != Fernus.FernusState.third) {
					light2_1.FadeInn();
					light2_2.FadeInn();
				}
				yield return new UnityEngine.WaitForSeconds((float)1);
				if (currentState != Fernus.FernusState.third) {
					light3_1.FadeInn();
					light3_2.FadeInn();
				}
				// First phase: flame attack, damage level 1, then quake beats while the belt
				// speeds up, ending in the second phase with the beam loop restarted.
				if (currentState == Fernus.FernusState.first) {
					StopChewSmoke();
					mouthClosed.SetActive(false);
					mouthOpen.SetActive(true);
					StartCoroutine(ExpandMouthFlame(7, (float)0));
					animation.CrossFade("Beam");
					SoundConfig.fade_in(gameObject, bodySoundSource, localSoundConfig.movement, SoundPriority.Default, sceneSounds);
					light4_1.FadeInn();
					light4_2.FadeInn();
					yield return new UnityEngine.WaitForSeconds((float)1.4);
					foreach (exSpriteAnimation jaw in jawAnimations) {
						jaw.Play("SteamBlast");
					}
					yield return new UnityEngine.WaitForSeconds((float)0.1);
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.fire, SoundPriority.Default, sceneSounds);
					flameParticles.SetActive(true);
					flameParticlesGround.SetActive(true);
					yield return new UnityEngine.WaitForSeconds((float)0.5);
					DamageLevel(1);
					flameKillzone.SetActive(true);
					yield return new UnityEngine.WaitForSeconds((float)4);
					flameKillzone.SetActive(false);
					light1_1.FadeOut();
					light1_2.FadeOut();
					light2_1.FadeOut();
					light2_2.FadeOut();
					light3_1.FadeOut();
					light3_2.FadeOut();
					light4_1.FadeOut();
					light4_2.FadeOut();
					yield return new UnityEngine.WaitForSeconds((float)1);
					animation.CrossFade("Sleep5");
					fernusCamera.animation.Stop();
					flameParticles.SetActive(false);
					flameParticlesGround.SetActive(false);
					if (fernusAccelerate1) {
						fernusAccelerate1.Trig();
					}
					// Speeds the belt up during the headbang and then settles it at a lower speed
					// before the next phase starts.
					AccelerateTo(new Fernus.AccelerationOrder() { acceleration_seconds = ((float)1), acceleration_method = Fernus.FloorAcceleration.Linear, target_speed = ((float)0.0667) });
					mouthClosed.SetActive(true);
					mouthOpen.SetActive(false);
					SoundConfig.fade_out(gameObject, bodySoundSource);
					animation.CrossFade("Headbang6", (float)3);
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.headbang, SoundPriority.Default, sceneSounds);
					yield return new UnityEngine.WaitForSeconds((float)0.92);
					fernusCamera.animation.Play("Quake");
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
					yield return new UnityEngine.WaitForSeconds((float)1.04);
					fernusCamera.animation.Stop("Quake");
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
					fernusCamera.animation.Play("Quake");
					yield return new UnityEngine.WaitForSeconds((float)1.71);
					fernusCamera.animation.Stop("Quake");
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
					fernusCamera.animation.Play("Quake");
					yield return new UnityEngine.WaitForSeconds((float)0.79);
					fernusCamera.animation.Stop("Quake");
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
					fernusCamera.animation.Play("Quake");
					yield return new UnityEngine.WaitForSeconds((float)1);
					AccelerateTo(new Fernus.AccelerationOrder() { acceleration_seconds = ((float)1), acceleration_method = Fernus.FloorAcceleration.Linear, target_speed = ((float)0.0333) });
					currentState = Fernus.FernusState.second;
					ExtinguishMouthFlames();
					StartCoroutine("MainLoop");
				} else {
					// Second phase: same structure as the first with shorter pre-fire waits,
					// damage level 2, and a final belt speed that stays at the higher value.
					if (currentState == Fernus.FernusState.second) {
						mouthClosed.SetActive(false);
						mouthOpen.SetActive(true);
						StartCoroutine(ExpandMouthFlame(7, (float)0));
						SoundConfig.fade_in(gameObject, bodySoundSource, localSoundConfig.movement, SoundPriority.Default, sceneSounds);
						animation.CrossFade("Beam");
						light4_1.FadeInn();
						light4_2.FadeInn();
						yield return new UnityEngine.WaitForSeconds((float)0.5);
						foreach (exSpriteAnimation jaw in jawAnimations) {
							jaw.Play("SteamBlast");
						}
						yield return new UnityEngine.WaitForSeconds((float)1);
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.fire, SoundPriority.Default, sceneSounds);
						flameParticles.SetActive(true);
						flameParticlesGround.SetActive(true);
						yield return new UnityEngine.WaitForSeconds((float)0.5);
						DamageLevel(2);
						flameKillzone.SetActive(true);
						yield return new UnityEngine.WaitForSeconds((float)4);
						flameKillzone.SetActive(false);
						light1_1.FadeOut();
						light1_2.FadeOut();
						light2_1.FadeOut();
						light2_2.FadeOut();
						light3_1.FadeOut();
						light3_2.FadeOut();
						light4_1.FadeOut();
						light4_2.FadeOut();
						yield return new UnityEngine.WaitForSeconds((float)1);
						animation.CrossFade("Sleep5");
						fernusCamera.animation.Stop();
						flameParticles.SetActive(false);
						flameParticlesGround.SetActive(false);
						if (fernusAccelerate2) {
							fernusAccelerate2.Trig();
						}
						AccelerateTo(new Fernus.AccelerationOrder() { acceleration_seconds = ((float)1), acceleration_method = Fernus.FloorAcceleration.Linear, target_speed = ((float)0.0667) });
						mouthClosed.SetActive(true);
						mouthOpen.SetActive(false);
						SoundConfig.fade_out(gameObject, bodySoundSource);
						animation.CrossFade("Headbang6", (float)3);
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.headbang, SoundPriority.Default, sceneSounds);
						yield return new UnityEngine.WaitForSeconds((float)0.92);
						fernusCamera.animation.Play("Quake");
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
						yield return new UnityEngine.WaitForSeconds((float)1.04);
						fernusCamera.animation.Stop("Quake");
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
						fernusCamera.animation.Play("Quake");
						yield return new UnityEngine.WaitForSeconds((float)1.71);
						fernusCamera.animation.Stop("Quake");
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
						fernusCamera.animation.Play("Quake");
						yield return new UnityEngine.WaitForSeconds((float)0.79);
						fernusCamera.animation.Stop("Quake");
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
						fernusCamera.animation.Play("Quake");
						yield return new UnityEngine.WaitForSeconds((float)1);
						AccelerateTo(new Fernus.AccelerationOrder() { acceleration_seconds = ((float)1), acceleration_method = Fernus.FloorAcceleration.Linear, target_speed = ((float)0.0667) });
						currentState = Fernus.FernusState.third;
						ExtinguishMouthFlames();
						StartCoroutine("MainLoop");
					} else {
						// Third phase: death sequence. It shows the dead jaw, applies damage level
						// 3, opens the exit gate, closes the furnace, saves the defeat, stops the
						// belt over 2 seconds, and disables the kill fields and head colliders.
						if (currentState == Fernus.FernusState.third) {
							yield return new UnityEngine.WaitForSeconds((float)0.5);
							foreach (exSpriteAnimation jaw in jawAnimations) {
								jaw.Play("SteamBlast");
							}
							animation.CrossFade("End");
							StartCoroutine(ChangeJawOnDeath());
							SoundConfig.play(audioSources.GetIdle(), localSoundConfig.end, SoundPriority.Default, sceneSounds);
							yield return new UnityEngine.WaitForSeconds((float)1.5);
							DamageLevel(3);
							yield return new UnityEngine.WaitForSeconds((float)1.5);
							fernusCamera.animation.Stop();
							rightUpperDoor.animation.Play("Open_Right_gate");
							SoundConfig.play(audioSources.GetIdle(), localSoundConfig.openrightdoor, SoundPriority.Default, sceneSounds);
							SoundConfig.fade_out(gameObject, ovenSound);
							furnaceDoorBottom.animation.Play("close_bottom_furnace_door");
							SoundConfig.play(audioSources.GetIdle(), localSoundConfig.closefurnance, SoundPriority.Default, sceneSounds);
							furnaceDoorTop.animation.Play("close_top_furnace_door");
							ovenFlame.SetActive(false);
							fernusStart.TrigStop(false);
							// Stored here so that a later Reset takes the defeated branch and
							// shows the beaten pose.
							SavedGame.SaveBossDefeat(Boss.Fernus);
							if (fernusEnd) {
								fernusEnd.Trig();
							}
							AccelerateTo(new Fernus.AccelerationOrder() { acceleration_seconds = ((float)2), acceleration_method = Fernus.FloorAcceleration.Linear, target_speed = ((float)0) });
							leftKillField.SetActive(false);
							leftKillField2.SetActive(false);
							leftKillField3.SetActive(false);
							leftEye.SetActive(false);
							rightEye.SetActive(false);
							foreach (UnityEngine.BoxCollider headCollider in headColliders) {
								headCollider.enabled = false;
							}
							foreach (UnityEngine.BoxCollider headKillZone in headKillZones) {
								headKillZone.enabled = false;
							}
							yield return new UnityEngine.WaitForSeconds((float)2);
							StartCoroutine(ExtinguishBackFlames(20));
							ovenLight.TurnOff();
							fakeOvenLight1.FadeOut();
							fakeOvenLight2.gameObject.SetActive(false);
							skygge.FadeOut();
							yield return new UnityEngine.WaitForSeconds((float)3);
							// The state is set to dead only after the final waits. If the level is
							// loaded here, the scene is replaced before that line matters.
							if (loadDemoMovieAtEnd) {
								UnityEngine.Application.LoadLevel("EndDemo");
								fernusCamera.enabled = false;
							}
							currentState = Fernus.FernusState.dead;
						}
					}
				}
			} else {
				// Fewer than three coals: chew, clear the beam, then resume attacking after 3
				// seconds.
				animation.CrossFade("Chew5");
				PlayChewSmoke();
				foreach (exSpriteAnimation darkJaw in darkJawAnimations) {
					darkJaw.Play("DarkSteamBlast");
				}
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.chew, SoundPriority.Default, sceneSounds);
				CleanUpFieldProjections();
				yield return new UnityEngine.WaitForSeconds((float)3);
				StartCoroutine("MainLoop");
			}
		} else if (player) {
			yield return new UnityEngine.WaitForSeconds((float)0.5);
			fernusEntrance.entered = false;
			animation.Stop();
			coalEaten = (int)0;
			mouthClosed.SetActive(false);
			mouthOpen.SetActive(true);
			AccelerateTo(new Fernus.AccelerationOrder() { acceleration_seconds = ((float)1), acceleration_method = Fernus.FloorAcceleration.Linear, target_speed = ((float)0) });
			Reset();
			// Stops every coroutine on this object, this one included, so no phase sequence or
			// beam loop survives the reset.
			StopAllCoroutines();
		}
	}
	public void Start() {
		// sceneSounds is needed by every SoundConfig call that plays or fades in a sound, so it is
		// read here before Reset.
		sceneSounds = (SceneSounds)(transform.root.GetComponent(typeof(SceneSounds)));
		Reset();
	}
	/// <summary>
	/// Puts the scene back to its state before the encounter: explosions made opaque and hidden,
	/// effects and kill fields off, lava and back flames at fixed start positions, damage level 0,
	/// phase first. The saved game then decides between the defeated pose and the sleeping,
	/// enterable boss.
	/// </summary>
	public void Reset() {
		foreach (exSpriteAnimation explosion in mouthExplosions) {
			UnityEngine.Material mat = explosion.renderer.material;
			UnityEngine.Color newCol = mat.GetColor("_TintColor");
			newCol.a = (float)1;
			mat.SetColor("_TintColor", newCol);
			explosion.gameObject.renderer.enabled = false;
		}
		foreach (UnityEngine.ParticleSystem particle in chewSmoke) {
			particle.Stop();
		}
		headLightRight.SetActive(false);
		headLightLeft.SetActive(false);
		UnityEngine.Vector3 backFlamesPosition = backFlames.transform.localPosition;
		backFlamesPosition.y = (float)-1.66831;
		backFlames.transform.localPosition = backFlamesPosition;
		DamageLevel((int)0);
		ExtinguishMouthFlames();
		lava.position = new UnityEngine.Vector3((float)146.14, (float)-28.9, (float)1.2);
		skygge.FadeOut();
		spawner.SpawnerStop();
		flameParticles.SetActive(false);
		flameParticlesGround.SetActive(false);
		flameKillzone.SetActive(false);
		ovenFlame.SetActive(false);
		leftKillField.SetActive(false);
		leftKillField2.SetActive(false);
		leftKillField3.SetActive(false);
		skygge.enabled = true;
		furnaceDoorBottom.animation.Play("close_bottom_furnace_door");
		furnaceDoorTop.animation.Play("close_top_furnace_door");
		CleanUpFieldProjections();
		currentState = Fernus.FernusState.first;
		light1_1.FadeOut();
		light1_2.FadeOut();
		light2_1.FadeOut();
		light2_2.FadeOut();
		light3_1.FadeOut();
		light3_2.FadeOut();
		light4_1.FadeOut();
		light4_2.FadeOut();
		leftEye.SetActive(false);
		rightEye.SetActive(false);
		SavedGame.Load(delegate (SavedGameState s) {
			// defeatedBosses is a bit set; a non-zero AND with Boss.Fernus means this boss was
			// beaten in the save.
			if (((s.defeatedBosses & Boss.Fernus) != Boss.None)) {
				foreach (UnityEngine.GameObject smokeObject in smoke) {
					smokeObject.SetActive(false);
				}
				foreach (UnityEngine.GameObject blackSmokeObject in blackSmoke) {
					blackSmokeObject.SetActive(true);
				}
				foreach (UnityEngine.BoxCollider headCollider in headColliders) {
					headCollider.enabled = false;
				}
				foreach (UnityEngine.BoxCollider headKillZone in headKillZones) {
					headKillZone.enabled = false;
				}
				animation.Play("Endframe");
				fernusEntrance.enabled = false;
				rightUpperDoor.animation.Play("Open_Right_gate");
				mouthClosed.SetActive(false);
				mouthOpen.SetActive(false);
				mouthDead.SetActive(true);
				ovenLight.TurnOff();
				fakeOvenLight1.gameObject.SetActive(false);
				fakeOvenLight2.gameObject.SetActive(false);
				currentState = Fernus.FernusState.dead;
			} else {
				mouthDead.SetActive(false);
				foreach (UnityEngine.GameObject smokeObject in smoke) {
					smokeObject.SetActive(true);
				}
				foreach (UnityEngine.GameObject blackSmokeObject in blackSmoke) {
					blackSmokeObject.SetActive(false);
				}
				foreach (UnityEngine.BoxCollider headCollider in headColliders) {
					headCollider.enabled = true;
				}
				foreach (UnityEngine.BoxCollider headKillZone in headKillZones) {
					headKillZone.enabled = true;
				}
				animation.Play("Sleep5");
				if (fernusSnore) {
					fernusSnore.Trig();
				}
				fernusEntrance.enabled = true;
			}
		});
	}
	/// <summary>
	/// Entry point for starting the fight. It does nothing once the boss is dead, so the defeated
	/// scene cannot be restarted.
	/// </summary>
	public void FernusBegin() {
		if (currentState != Fernus.FernusState.dead) {
			StartCoroutine(PlayerEnter());
		}
	}
	/// <summary>
	/// Intro sequence: it stops the snore, opens the furnace, starts the belt slowly, lights the
	/// eyes and oven, starts the spawner, and roars over two quake beats before handing off to
	/// MainLoop.
	/// </summary>
	public System.Collections.IEnumerator PlayerEnter() {
		if (fernusSnore) {
			fernusSnore.TrigStop(false);
		}
		leftKillField.SetActive(true);
		leftKillField2.SetActive(true);
		leftKillField3.SetActive(true);
		furnaceDoorBottom.animation.Play("open_bottom_furnace_door");
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.openfurnance, SoundPriority.Default, sceneSounds);
		furnaceDoorTop.animation.Play("open_top_furnace_door");
		skygge.FadeInn();
		if (fernusStart) {
			fernusStart.Trig();
		}
		AccelerateTo(new Fernus.AccelerationOrder() { acceleration_seconds = ((float)1), acceleration_method = Fernus.FloorAcceleration.Linear, target_speed = (float)0.02233 });
		skygge.enabled = true;
		leftEye.SetActive(true);
		headLightLeft.SetActive(true);
		yield return new UnityEngine.WaitForSeconds((float)1);
		ovenFlame.SetActive(true);
		rightEye.SetActive(true);
		headLightRight.SetActive(true);
		SoundConfig.fade_in(gameObject, ovenSound, localSoundConfig.ovenFlame, SoundPriority.Default, sceneSounds);
		yield return new UnityEngine.WaitForSeconds((float)1);
		spawner.SpawnerStart();
		animation.Play("Roar5");
		mouthClosed.SetActive(false);
		mouthOpen.SetActive(true);
		fernusCamera.animation.Play("Quake");
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
		foreach (exSpriteAnimation jaw in jawAnimations) {
			jaw.Play("SteamBlast");
		}
		yield return new UnityEngine.WaitForSeconds((float)0.3);
		StartCoroutine(RaiseBackFlames(50));
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.roar, SoundPriority.Default, sceneSounds);
		fernusCamera.animation.Stop("Quake");
		fernusCamera.animation.Play("Quake");
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
		yield return new UnityEngine.WaitForSeconds((float)1.7);
		fernusCamera.animation.Stop("Quake");
		fernusCamera.animation.Play("Quake");
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.quake, SoundPriority.Default, sceneSounds);
		yield return new UnityEngine.WaitForSeconds((float)1.5);
		mouthClosed.SetActive(true);
		mouthOpen.SetActive(false);
		yield return new UnityEngine.WaitForSeconds((float)0.5);
		StartCoroutine("MainLoop");
	}
	/// <summary>
	/// Beam attack loop. Each cycle shows a projection for 2.6 seconds, replaces it with a new one
	/// for another 2.6 seconds, clears it and rests for 1 second. It also enables the mouth and
	/// clears eating, which reopens OnKill to attractors. In the third phase the first cycle starts
	/// without the 1-second wait.
	/// </summary>
	public System.Collections.IEnumerator MainLoop() {
		flameKillzone.SetActive(false);
		mouth.enabled = true;
		eating = false;
		if (currentState != Fernus.FernusState.third) {
			yield return new UnityEngine.WaitForSeconds((float)1);
		}
		for (; ; ) {
			// Waits a frame at a time while any projection from an earlier cycle still exists.
			if (fieldProjections.Count != 0) {
				yield return null;
				continue;
			}
			try {
				// Post transformation given to each beam projection; the same matrix is used for
				// both projections in a cycle.
				UnityEngine.Matrix4x4 mouth1 = UnityEngine.Matrix4x4.identity;
				mouth1.SetRow((int)0, new UnityEngine.Vector4((float)1.01, (float)-1.4, (float)-0.04, (float)-0.07));
				mouth1.SetRow((int)1, new UnityEngine.Vector4((float)0, (float)1.02, (float)0, (float)0));
				mouth1.SetRow((int)2, new UnityEngine.Vector4((float)0, (float)0, (float)1.01, (float)0.1));
				mouth1.SetRow((int)3, new UnityEngine.Vector4((float)0, (float)0.87, (float)0.25, (float)1.15));
				animation.CrossFade("Beam");
				SoundConfig.fade_in(gameObject, mouthSoundSource, localSoundConfig.beam, SoundPriority.Default, sceneSounds);
				SoundConfig.fade_in(gameObject, bodySoundSource, localSoundConfig.movement, SoundPriority.Default, sceneSounds);
				yield return new UnityEngine.WaitForSeconds((float)1);
				mouthClosed.SetActive(false);
				mouthOpen.SetActive(true);
				// The projection is reparented to fieldSource and then placed at a fixed local
				// offset from that point.
				FieldProjection projection = Create(new Fernus.FieldSpec() { custom_post_transformation = mouth1 });
				projection.transform.parent = fieldSource;
				projection.transform.localPosition = UnityEngine.Vector3.zero;
				UnityEngine.Vector3 projectionPosition = projection.transform.localPosition;
				projectionPosition.z = (float)0.01096775;
				projection.transform.localPosition = projectionPosition;
				projectionPosition = projection.transform.localPosition;
				projectionPosition.x = (float)-0.02839213;
				projection.transform.localPosition = projectionPosition;
				yield return new UnityEngine.WaitForSeconds((float)2.6);
				SoundConfig.fade_out(gameObject, bodySoundSource);
				SoundConfig.fade_out(gameObject, mouthSoundSource);
				SoundConfig.fade_in(gameObject, mouthSoundSource, localSoundConfig.beam, SoundPriority.Default, sceneSounds);
				SoundConfig.fade_in(gameObject, bodySoundSource, localSoundConfig.movement, SoundPriority.Default, sceneSounds);
				// Fading out and back in restarts both loops, and the projection is swapped for a
				// new one built from the same spec.
				CleanUpFieldProjections();
				projection = Create(new Fernus.FieldSpec() { custom_post_transformation = mouth1 });
				projection.transform.parent = fieldSource;
				projection.transform.localPosition = UnityEngine.Vector3.zero;
				projectionPosition = projection.transform.localPosition;
				projectionPosition.z = (float)0.01096775;
				projection.transform.localPosition = projectionPosition;
				projectionPosition = projection.transform.localPosition;
				projectionPosition.x = (float)-0.02839213;
				projection.transform.localPosition = projectionPosition;
				yield return new UnityEngine.WaitForSeconds((float)2.6);
				SoundConfig.fade_out(gameObject, bodySoundSource);
				SoundConfig.fade_out(gameObject, mouthSoundSource);
				CleanUpFieldProjections();
				yield return new UnityEngine.WaitForSeconds((float)1);
			} finally {
				CleanUpFieldProjections();
			}
		}
	}
	/// <summary>
	/// Indexes all three damage texture arrays with the same level, so each array needs an entry
	/// for every level used (0 to 3 here). Level 1 also switches off the right headlight and level
	/// 2 the left one.
	/// </summary>
	public void DamageLevel(int level) {
		mouthClosed.renderer.material.mainTexture = mouthClosedDamageTextures[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(mouthClosedDamageTextures, level)];
		mouthOpen.renderer.material.mainTexture = mouthOpenDamageTextures[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(mouthOpenDamageTextures, level)];
		face.renderer.material.mainTexture = faceDamageTextures[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(faceDamageTextures, level)];
		if (level == 1) {
			headLightRight.SetActive(false);
		} else {
			if (level == 2) {
				headLightLeft.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Grows the mouth flames in x and y once per call, then chains itself with one fewer step 0.03
	/// seconds apart. A call with steps = 7 grows them seven times in all. ExtinguishMouthFlames
	/// sets both axes back to zero.
	/// </summary>
	public System.Collections.IEnumerator ExpandMouthFlame(int steps, float delay) {
		yield return new UnityEngine.WaitForSeconds(delay);
		float scale_x = mouthFlames.transform.localScale.x + 3.87459e-05f;
		UnityEngine.Vector3 mouth_size = mouthFlames.transform.localScale;
		mouth_size.x = scale_x;
		mouthFlames.transform.localScale = mouth_size;
		float scale_y = mouthFlames.transform.localScale.y + 2.9662944e-05f;
		UnityEngine.Vector3 mouth_height = mouthFlames.transform.localScale;
		mouth_height.y = scale_y;
		mouthFlames.transform.localScale = mouth_height;
		steps = (steps - 1);
		if (steps >= 1) {
			StartCoroutine(ExpandMouthFlame(steps, (float)0.03));
		}
	}
	public void ExtinguishMouthFlames() {
		float scale_x = (float)(0);
		UnityEngine.Vector3 mouth_size = mouthFlames.transform.localScale;
		mouth_size.x = scale_x;
		mouthFlames.transform.localScale = mouth_size;
		float scale_y = (float)(0);
		UnityEngine.Vector3 mouth_height = mouthFlames.transform.localScale;
		mouth_height.y = scale_y;
		mouthFlames.transform.localScale = mouth_height;
	}
	/// <summary>
	/// Lowers the back flames 0.1 world units every 0.1 seconds by chaining itself; 20 steps lower
	/// them 2 units over about 2 seconds. Reset restores their local y.
	/// </summary>
	public System.Collections.IEnumerator ExtinguishBackFlames(int steps) {
		yield return new UnityEngine.WaitForSeconds((float)0.1);
		float scale_y = (backFlames.transform.position.y - (float)0.1);
		UnityEngine.Vector3 flamesPosition = backFlames.transform.position;
		flamesPosition.y = scale_y;
		backFlames.transform.position = flamesPosition;
		steps = (steps - 1);
		if (steps > 0) {
			StartCoroutine(ExtinguishBackFlames(steps));
		}
	}
	/// <summary>
	/// Mirror of ExtinguishBackFlames. The intro's 50 steps raise the flames 5 units over about 5
	/// seconds.
	/// </summary>
	public System.Collections.IEnumerator RaiseBackFlames(int steps) {
		yield return new UnityEngine.WaitForSeconds((float)0.1);
		float scale_y = (backFlames.transform.position.y + (float)0.1);
		UnityEngine.Vector3 flamesPosition = backFlames.transform.position;
		flamesPosition.y = scale_y;
		backFlames.transform.position = flamesPosition;
		steps = (steps - 1);
		if (steps > 0) {
			StartCoroutine(RaiseBackFlames(steps));
		}
	}
	/// <summary>
	/// Waits into the End animation, then swaps the mouth for the dead mouth and the normal smoke
	/// for black smoke.
	/// </summary>
	public System.Collections.IEnumerator ChangeJawOnDeath() {
		yield return new UnityEngine.WaitForSeconds(2.7083333f);
		mouthClosed.SetActive(false);
		mouthOpen.SetActive(false);
		foreach (UnityEngine.GameObject smokeObject in smoke) {
			smokeObject.SetActive(false);
		}
		foreach (UnityEngine.GameObject blackSmokeObject in blackSmoke) {
			blackSmokeObject.SetActive(true);
		}
		mouthDead.SetActive(true);
	}
	public void PlayChewSmoke() {
		foreach (UnityEngine.ParticleSystem particle in chewSmoke) {
			particle.enableEmission = true;
			particle.Play();
		}
	}
	/// <summary>
	/// Emission is turned off first so that no new particles appear; ShutOffChewSmoke stops the
	/// systems a second later.
	/// </summary>
	public void StopChewSmoke() {
		foreach (UnityEngine.ParticleSystem particle in chewSmoke) {
			particle.enableEmission = false;
		}
		StartCoroutine(ShutOffChewSmoke());
	}
	public System.Collections.IEnumerator ShutOffChewSmoke() {
		yield return new UnityEngine.WaitForSeconds((float)1);
		foreach (UnityEngine.ParticleSystem particle in chewSmoke) {
			particle.Stop();
		}
	}
	/// <summary>
	/// Shakes the camera and fires each mouth explosion in turn, 0.3 seconds apart, each made
	/// opaque and visible first. It then waits 2 or 8 seconds and fades them, faster in the third
	/// phase.
	/// </summary>
	public System.Collections.IEnumerator ExplodeMouth() {
		fernusCamera.animation.Stop();
		fernusCamera.animation.Play("Quake");
		foreach (exSpriteAnimation explosion in mouthExplosions) {
			UnityEngine.Material mat = explosion.renderer.material;
			UnityEngine.Color newCol = mat.GetColor("_TintColor");
			newCol.a = (float)1;
			explosion.gameObject.renderer.enabled = true;
			mat.SetColor("_TintColor", newCol);
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.mouthExplode, SoundPriority.Default, sceneSounds);
			explosion.PlayDefault();
			yield return new UnityEngine.WaitForSeconds((float)0.3);
		}
		if (currentState == Fernus.FernusState.third) {
			yield return new UnityEngine.WaitForSeconds((float)2);
			StartCoroutine(FadeMouthExplosion((float)0.1));
		} else {
			yield return new UnityEngine.WaitForSeconds((float)8);
			StartCoroutine(FadeMouthExplosion((float)0.25));
		}
	}
	/// <summary>
	/// Lowers every explosion's tint alpha by 0.025 per pass and reschedules itself after delay. It
	/// stops once any alpha reaches 0.0125 or less; starting from 1, that happens on the 40th pass.
	/// </summary>
	public System.Collections.IEnumerator FadeMouthExplosion(float delay) {
		bool stop = false;
		foreach (exSpriteAnimation explosion in mouthExplosions) {
			UnityEngine.Material mat = explosion.renderer.material;
			UnityEngine.Color newCol = mat.GetColor("_TintColor");
			newCol.a = newCol.a - (float)0.025;
			mat.SetColor("_TintColor", newCol);
			if (newCol.a <= (float)0.0125) {
				stop = true;
			}
		}
		if (!stop) {
			yield return new UnityEngine.WaitForSeconds(delay);
			StartCoroutine(FadeMouthExplosion(delay));
		}
	}
	/// <summary>
	/// Resets each time the component is enabled. Unity calls this before Start on the first
	/// activation, so Reset can run twice at load.
	/// </summary>
	public void OnEnable() {
		Reset();
	}
	/// <summary>
	/// Alternate name for coalEaten; reads and writes the same field.
	/// </summary>
	public int deathCounter {
		get {
			return coalEaten;
		}
		set {
			coalEaten = value;
		}
	}
}
