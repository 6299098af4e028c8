/*
 * Drives the player character as a Unity component. Each physics step reads input from
 * PlayerInputController and contact data from ContactAwareBody, then sets drag and gravity, pushes
 * the rigidbody with impulse forces and picks sprite animations. Animation choice is a small state
 * machine. Shared Animation descriptors resolve to clip names from the equipped items and the
 * facing, and a per-space exclusive counter keeps ordinary animations from cutting into one-shot
 * ones until their completion callbacks run. Ledge grabs, ledge climbs and wall or ledge launches
 * run with the body kinematic, and each ends through _warpIntoNonKinematic, which realigns the
 * transform with the sprite and sets a one-step kinematicEndPhase. Button callbacks start
 * coroutines for staff shooting, forced and voluntary charges, blinks and timed input blocks.
 * Awake must run first, because it resolves every component and sets the static references that
 * animation name lookups depend on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour, IVulnerable, IRainAware, IContactAware, IPlayerInputResponder {

	/// <summary>
	/// Audio collaborators resolved in Awake: the player's entry in the global SoundConfig, the
	/// pool of audio sources on this object and the charge sound emitter that holds the three
	/// charge sound groups registered there.
	/// </summary>
	private PlayerSounds localSoundConfig;
	private SceneSounds sceneSounds;
	private ChargeSoundEmitter chargeSoundEmitter;
	private AudioSourcePool audioSources;

	/// <summary>
	/// Cached rigidbody; every movement force in this class goes through it via NewAddForce.
	/// </summary>
	private Rigidbody localbody;

	/// <summary>
	/// The single live player. Awake logs an error if one is already set, then overwrites it
	/// anyway.
	/// </summary>
	[NonSerialized]public static Player player;
	/// <summary>
	/// Copied from the transform at the start of each FixedUpdate so other code can read the
	/// player's position without a reference.
	/// </summary>
	[NonSerialized]public static Vector3 position;
	[NonSerialized]public Transform localTransform;
	/// <summary>
	/// Four collider corners in local space, ordered bottom-left, top-left, top-right,
	/// bottom-right. _buildVertsFromBox rebuilds them whenever the box collider changes.
	/// </summary>
	[NonSerialized]public Vector2[] verts;
	
	/// <summary>
	/// Eight direction indices, numbered counterclockwise in 45 degree steps starting at Right.
	/// </summary>
	[NonSerialized]public const int numDirections = 8;
	[NonSerialized]public const int Right = 0;
	[NonSerialized]public const int AboveRight = 1;
	[NonSerialized]public const int Above = 2;
	[NonSerialized]public const int AboveLeft = 3;
	[NonSerialized]public const int Left = 4;
	[NonSerialized]public const int BeneathLeft = 5;
	[NonSerialized]public const int Beneath = 6;
	[NonSerialized]public const int BeneathRight = 7;

	public UpHand upHand;
	public ForwardHand forwardHand;
	public DownHand downHand;
	public GrabHand grabHand;
	public Checkpoint checkpoint;
	/// <summary>
	/// Applied as a force at the end of every non-kinematic physics step. Its y is zeroed while
	/// climbing and reset from gravityForce otherwise.
	/// </summary>
	public Vector3 gravity = new Vector3(0, -29, 0);
	public GameObject throwableCrown;
	public GameObject wearableCrown;
	public bool haveGlove;
	public bool haveBlink;
	public bool haveSuit;
	public bool haveStaff;
	public bool ignoreKillZones;
	/// <summary>
	/// Write-only: gives the up, forward and down punch hands the same charge in one assignment.
	/// </summary>
	public Charge handsCharge {set{ upHand.charge = forwardHand.charge = downHand.charge = value; }}
	public float wooshSoundSpeed = 4f;
	public AnimationCurve wooshCurve;
	/// <summary>
	/// Both curves map the body's speed to woosh volume; wooshCurveCurrent picks the first while
	/// the suit is owned.
	/// </summary>
	public AnimationCurve wooshCurveNoHood;
	public bool wooshSoundsMuted;
	AnimationCurve wooshCurveCurrent { get { return haveSuit ? wooshCurve : wooshCurveNoHood; } }
	/// <summary>
	/// The three punch flags are cleared together, either by the punch completion callback or on
	/// landing.
	/// </summary>
	bool punching { get { return punchingUp || punchingForward || punchingDown; } }

	public GameObject blink;

	/// <summary>
	/// Handed to CameraController.FixToPosition when the player stands still inside a watch zone;
	/// theaterArea, if set, is played at the same moment.
	/// </summary>
	[NonSerialized]public Vector3 watchZoneTarget = Vector3.zero;
	[NonSerialized]public float watchZoneDuration = 0;
	[NonSerialized]public TheaterArea theaterArea = null;

	[NonSerialized]public bool inFlyZone = false;
	/// <summary>
	/// While set, upward climbing force and the climb_up request are skipped, even on a climbable
	/// wall.
	/// </summary>
	[NonSerialized]public bool climbUpForbidden = false;
	/// <summary>
	/// True while a voluntary suit charge runs. VoluntaryChargeEnd keeps polling only while it
	/// stays true, and SetForceCharge clears it so a forced charge takes over.
	/// </summary>
	bool activeSuit = false;
	
	/// <summary>
	/// launching covers a ground jump from its start until launchReset. superJump multiplies the
	/// jump force by 1.5 when the jump starts from an Ironlouse.
	/// </summary>
	bool launching = false;
	bool superJump = false;
	/// <summary>
	/// While this is set during the first 0.2 s after a jump, the extra downward acceleration in
	/// FixedUpdate is skipped, so releasing jump early gives a lower jump.
	/// </summary>
	bool holdingJumpButtonAfterJump = false;
	/// <summary>
	/// Wall flags: wallLaunching spans a wall launch clip, wallHangingOut means leaning away from
	/// the wall after climb_out_tween, and wallHangingTween is set while either lean tween plays.
	/// </summary>
	bool wallLaunching = false;
	bool wallClimbing = false;
	bool wallHangingOut = false;
	bool wallHangingTween = false;
	bool wallHangingOutTween = false;
	/// <summary>
	/// Remembers a jump press during the lean-out tween, so the launch fires once the player is
	/// leaning out.
	/// </summary>
	bool wallOutTweenLaunching = false;
	/// <summary>
	/// Set when climbing slows into climb_idle; cleared on touching ground, on lift-off and after
	/// any launch.
	/// </summary>
	bool wallResting = false;
	bool punchingUp = false;
	bool punchingDown = false;
	bool punchingForward = false;
	bool shooting = false;
	bool shootingCancelsRun = false;

	ShootDirection shootingDirection = ShootDirection.None;
	ShootPhase shootingPhase = ShootPhase.None;
	[System.Serializable]
	public enum ShootDirection{ None, Forward, Down, Up };
	[System.Serializable]
	public enum ShootPhase{ None, Pullout, Putback, Active };
	Charge shootCharge;

	/// <summary>
	/// Ledge flags. ledgeHangingAny stays true through both the plain hang and the lean-out hang,
	/// and blink and charge input check it. The others mark the individual stages.
	/// </summary>
	bool ledgeLanding;
	bool ledgeLandClimbing;
	bool ledgeHangingAny;
	bool ledgeHanging;
	bool ledgeHangingOut;
	bool ledgeHangingOutTween;
	bool ledgeOutTweenLaunching;

	bool byClimbableWall = false;
	bool byWall = false;

	/// <summary>
	/// Let each look tween play once; afterwards the matching looping look animation is requested
	/// instead.
	/// </summary>
	bool lookingUp = false;
	bool lookingDown = false;

	/// <summary>
	/// liftOff is set on the first step without ground, ceiling or wall contact, and
	/// liftOffPosition records where. Air animations and landings only react once the height
	/// differs from it by more than 0.1.
	/// </summary>
	Vector3 liftOffPosition = Vector3.zero;
	bool liftOff = false;

	/// <summary>
	/// Counts grounded steps spent moving slower than 1 against a wall, capped at 10. Only at
	/// exactly 10 do the push animation and push speed limits apply.
	/// </summary>
	int pushingVotes = 0;

	bool dying = false;

	/// <summary>
	/// One counter per AnimationSpace value, in enum order. A nonzero count keeps playNextAnimation
	/// from replacing the current animation within that space.
	/// </summary>
	int[] exclusiveAnimations = new int[]{0, 0, 0, 0, 0};

	bool canBlink = true;
	bool blinking = false;
	public float blinkCooldownSeconds = 1;
	/// <summary>
	/// Blinks need strictly more than blinkCooldownSeconds since this time.
	/// </summary>
	[NonSerialized]private float lastBlinkTime;
	bool watching = false;
	bool watchingIgnorantly = false;

	/// <summary>
	/// Time of the last ground jump, used for the 0.2 s variable-height window and the 0.3 s hold
	/// reset.
	/// </summary>
	float jumpTimer = 0f;

	bool rainy = false;
	
	bool playingWooshSound = false;

	bool carryingCrown = false;
	GameObject activeCrown; 

	ManagedAudioSource wooshAudioSource;
	/// <summary>
	/// Kill zones and checkpoints touched by the stretched trigger collider during a blink's
	/// physics step. They are applied once the blink finishes.
	/// </summary>
	List<KillZone> quantumKillZones = new List<KillZone>();
	List<Checkpoint> quantumCheckpoints = new List<Checkpoint>();

	exSprite sprite;
	exSpriteAnimation animations;
	exSpriteAnimation glove;
	exSprite gloveSprite;
	exSpriteAnimation rim;
	SuitRim rimFader;
	Zap zapController;
	exSpriteAnimation zap;
	exSprite zapSprite;
	/// <summary>
	/// fullScale is the spawn scale; facing is carried only by the sign of localScale.x.
	/// defaultColliderSize is restored by _resetColliderPosition.
	/// </summary>
	Vector3 fullScale;
	Vector3 defaultColliderSize;
	BoxCollider box;
	Attractor attractor;
	ContactAwareBody contactAwareBody;
	PlayerInputController buttons;
	Player.Animation currentAnimation;
	/// <summary>
	/// When set, playNextAnimation replays even the current animation, bypassing its usual skip
	/// check.
	/// </summary>
	bool dirtyAnimation;

	/// <summary>
	/// Both climb values are overwritten in Awake from the fixed timestep.
	/// </summary>
	public float climbDrag = 45f;
	float maxClimbForce = 190f;
	/// <summary>
	/// Above this speed, drag equals the excess speed. For example, speed 3 with maxSpeed 1 gives
	/// drag 2.
	/// </summary>
	public float maxSpeed = 1f;
	/// <summary>
	/// Horizontal targets: each step's force is the momentum still missing divided by
	/// fixedDeltaTime, clamped to the matching maximum force.
	/// </summary>
	public float maxRunMomentum = 6f;
	public float maxRunForce = 45f;
	public float maxClimbMomentum = 3f;
	public float climbAnimationSpeed = 1f;
	public float jumpMomentum = 12f;
	public float maxPushMomentum = 3f;
	public float maxPushForce = 90f;
	public float maxWalkCrownMomentum = 9f;
	public float maxWalkCrownForce = 90f;
	/// <summary>
	/// currentDrag is the speed-based drag, restored after climbing or a wall launch. gravityForce
	/// is the normal gravity y saved in Awake; MakeWeightless zeroes it.
	/// </summary>
	float currentDrag;
	float gravityForce;
	/// <summary>
	/// While non-null, _grounded returns its grounded flag instead of contact data, and FixedUpdate
	/// adds its speed to the body. It is set from spawn until the first ground contact, and for one
	/// physics step after each kinematic phase.
	/// </summary>
	[NonSerialized]private KinematicEndPhase kinematicEndPhase;
	/// <summary>
	/// Supplies the collider rectangle for each frame of a kinematic clip. When it is null, the
	/// collider follows the sprite's bounding rect.
	/// </summary>
	[NonSerialized]private FrameInterpolation frameInterpolation;
	int staleFrames;

	[System.Serializable]
	public class Animation {
		/// <summary>
		/// Must be set before any name is read; Awake does this.
		/// </summary>
		[NonSerialized]public static Player player;
		protected string _noneName, _leftBootsName, _rightBootsName, _leftHoodName, _rightHoodName, _leftStaffName, _rightStaffName, _leftName, _rightName;
		protected AnimationSpace _space;
		public string name {
			get {
				// Priority is staff, then suit (hood), then blink (boots), then glove (plain side
				// names), else the _none clip. Facing left selects the _right names. For example,
				// base "run" with the staff held while facing left gives "run_staff_right".
				return player.haveGlove || player.haveBlink || player.haveSuit || player.haveStaff ? (
					player.haveStaff ? (
						player._turnedLeft() ? _rightStaffName : _leftStaffName
					) : player.haveSuit ? (
						player._turnedLeft() ? _rightHoodName : _leftHoodName
					) : player.haveBlink ? (
						player._turnedLeft() ? _rightBootsName : _leftBootsName
					) : ( player._turnedLeft() ? _rightName : _leftName )
				) : _noneName;
			} set {
				_noneName = value + "_none";
				_leftBootsName = value + "_boots_left";
				_rightBootsName = value + "_boots_right";
				_leftHoodName = value + "_hood_left";
				_rightHoodName = value + "_hood_right";
				_leftStaffName = value + "_staff_left";
				_rightStaffName = value + "_staff_right";
				_leftName = value + "_left";
				_rightName = value + "_right";
			}
		}
		public string flippedName {
			// Same selection as name, with the side reversed, for clips played mirrored.
			get { return player.haveGlove || player.haveBlink || player.haveSuit || player.haveStaff ? (
					player.haveStaff ? (
						player._turnedLeft() ? _leftStaffName : _rightStaffName
					) : player.haveSuit ? (
						player._turnedLeft() ? _leftHoodName : _rightHoodName
					) : player.haveBlink ? (
						player._turnedLeft() ? _leftBootsName : _rightBootsName
					) : ( player._turnedLeft() ? _leftName : _rightName )
				) : _noneName;
			}
		}
		public AnimationSpace space { get { return _space; } set { _space = value; } }
	}

	[System.Serializable]
	public class GloveAnimation {
		protected string _positive_leftName, _positive_rightName, _negative_leftName, _negative_rightName;
		public string name {get{ return Animation.player.upHand.charge == Charge.Positive ? ( Animation.player._turnedLeft() ? _positive_rightName : _positive_leftName ) : ( Animation.player._turnedLeft() ? _negative_rightName : _negative_leftName );} set{_positive_leftName = "glove_"+value+"_positive_left"; _positive_rightName = "glove_"+value+"_positive_right"; _negative_leftName = "glove_"+value+"_negative_left"; _negative_rightName = "glove_"+value+"_negative_right";} }
		protected Player.Animation _companion;
		public Player.Animation companion {get{ return _companion; } set{_companion = value;}}
	}

	/// <summary>
	/// The shared animation descriptors. They are compared by reference, so only these instances
	/// should be passed around. The one-letter fields just abbreviate the spaces.
	/// </summary>
	public static class Animations {
		[NonSerialized]private static AnimationSpace A = AnimationSpace.Airborne;
		[NonSerialized]private static AnimationSpace W = AnimationSpace.Climbing;
		[NonSerialized]private static AnimationSpace G = AnimationSpace.Grounded;
		[NonSerialized]private static AnimationSpace C = AnimationSpace.Ceiling;
		[NonSerialized]private static AnimationSpace N = AnimationSpace.Nowhere;
		[NonSerialized]public static Animation air_down = new Animation{name="air_down", space=A};
		[NonSerialized]public static Animation air_up = new Animation{name="air_up", space=A};
		[NonSerialized]public static Animation air_punch_down = new Animation{name="air_punch_down", space=A};
		[NonSerialized]public static Animation air_punch_forward = new Animation{name="air_punch_forward", space=A};
		[NonSerialized]public static Animation air_punch_up = new Animation{name="air_punch_up", space=A};
		[NonSerialized]public static Animation ledgegrab_out_launch = new Animation{name="ledgegrab_out_launch", space=A};

		[NonSerialized]public static Animation climb_down = new Animation{name="climb_down", space=W};
		[NonSerialized]public static Animation climb_idle = new Animation{name="climb_idle", space=W};
		[NonSerialized]public static Animation climb_in_tween = new Animation{name="climb_in_tween", space=W};
		[NonSerialized]public static Animation climb_launch = new Animation{name="climb_launch", space=W};
		[NonSerialized]public static Animation climb_out_idle = new Animation{name="climb_out_idle", space=W};
		[NonSerialized]public static Animation climb_out_launch = new Animation{name="climb_out_launch", space=W};
		[NonSerialized]public static Animation climb_out_tween = new Animation{name="climb_out_tween", space=W};
		[NonSerialized]public static Animation climb_tween = new Animation{name="climb_tween", space=W};
		[NonSerialized]public static Animation climb_up = new Animation{name="climb_up", space=W};

		[NonSerialized]public static Animation hang_walk = new Animation{name="hang_walk", space=C};
		[NonSerialized]public static Animation hang_idle = new Animation{name="hang_idle", space=C};
		[NonSerialized]public static Animation hang_land = new Animation{name="hang_land", space=C};
		[NonSerialized]public static Animation hang_stop = new Animation{name="hang_stop", space=C};

		[NonSerialized]public static Animation crown_fist = new Animation{name="crown_fist", space=G};
		[NonSerialized]public static Animation crown_teleport = new Animation{name="crown_teleport", space=G};
		[NonSerialized]public static Animation crown_toss = new Animation{name="crown_toss", space=G};
		[NonSerialized]public static Animation idle = new Animation{name="idle", space=G};
		[NonSerialized]public static Animation idle_look_up = new Animation{name="idle_look_up", space=G};
		[NonSerialized]public static Animation idle_look_up_tween = new Animation{name="idle_look_up_tween", space=G};
		[NonSerialized]public static Animation idle_look_not_up_tween = new Animation{name="idle_look_not_up_tween", space=G};
		[NonSerialized]public static Animation idle_look_down = new Animation{name="idle_look_down", space=G};
		[NonSerialized]public static Animation idle_look_down_tween = new Animation{name="idle_look_down_tween", space=G};
		[NonSerialized]public static Animation idle_look_not_down_tween = new Animation{name="idle_look_not_down_tween", space=G};
		[NonSerialized]public static Animation idle_crown = new Animation{name="idle_crown", space=G};
		[NonSerialized]public static Animation air_land = new Animation{name="air_land", space=G};
		[NonSerialized]public static Animation air_land_idle_tween = new Animation{name="air_land_idle_tween", space=G};
		[NonSerialized]public static Animation air_launch = new Animation{name="air_launch", space=G};
		[NonSerialized]public static Animation ledgegrab_climb = new Animation{name="ledgegrab_climb", space=G};
		[NonSerialized]public static Animation ledgegrab_idle = new Animation{name="ledgegrab_idle", space=G};
		[NonSerialized]public static Animation ledgegrab_in_tween = new Animation{name="ledgegrab_in_tween", space=G};
		[NonSerialized]public static Animation ledgegrab_land = new Animation{name="ledgegrab_land", space=G};
		[NonSerialized]public static Animation ledgegrab_out_idle = new Animation{name="ledgegrab_out_idle", space=G};
		[NonSerialized]public static Animation ledgegrab_out_tween = new Animation{name="ledgegrab_out_tween", space=G};
		[NonSerialized]public static Animation punch_down = new Animation{name="punch_down", space=G};
		[NonSerialized]public static Animation punch_forward = new Animation{name="punch_forward", space=G};
		[NonSerialized]public static Animation punch_up = new Animation{name="punch_up", space=G};
		[NonSerialized]public static Animation push = new Animation{name="push", space=G};
		[NonSerialized]public static Animation shoot_down = new Animation{name="shoot_down", space=G};
		[NonSerialized]public static Animation shoot_down_pullout = new Animation{name="shoot_down_pullout", space=G};
		[NonSerialized]public static Animation shoot_down_putback = new Animation{name="shoot_down_putback", space=G};
		[NonSerialized]public static Animation shoot_forward = new Animation{name="shoot_forward", space=G};
		[NonSerialized]public static Animation shoot_forward_pullout = new Animation{name="shoot_forward_pullout", space=G};
		[NonSerialized]public static Animation shoot_forward_putback = new Animation{name="shoot_forward_putback", space=G};
		[NonSerialized]public static Animation shoot_up = new Animation{name="shoot_up", space=G};
		[NonSerialized]public static Animation shoot_up_pullout = new Animation{name="shoot_up_pullout", space=G};
		[NonSerialized]public static Animation shoot_up_putback = new Animation{name="shoot_up_putback", space=G};
		[NonSerialized]public static Animation run = new Animation{name="run", space=G};
		[NonSerialized]public static Animation walk_crown = new Animation{name="walk_crown", space=G};
		[NonSerialized]public static Animation stop = new Animation{name="stop", space=G};
		//non-positional animations
		[NonSerialized]public static Animation glovegrab = new Animation{name="glovegrab", space=G};
		[NonSerialized]public static Animation bootsgrab = new Animation{name="bootsgrab", space=G};
		[NonSerialized]public static Animation hoodgrab = new Animation{name="hoodgrab", space=G};
		[NonSerialized]public static Animation staffgrab = new Animation{name="staffgrab", space=G};
		[NonSerialized]public static Animation crowngrab = new Animation{name="crowngrab", space=G};
		[NonSerialized]public static Animation watch = new Animation{name="watch", space=G};
		[NonSerialized]public static Animation watch_crown = new Animation{name="watch_crown", space=G};
		[NonSerialized]public static Animation watch_crown_idle = new Animation{name="watch_crown_idle", space=G};
		[NonSerialized]public static Animation wear_crown = new Animation{name="wear_crown", space=G};
		/// <summary>
		/// Death clips live in Nowhere. Once one is current, playNextAnimation and
		/// canPlayExclusiveAnimation refuse everything else.
		/// </summary>
		[NonSerialized]public static Animation death_killzone = new Animation{name="death_killzone", space=N};
		[NonSerialized]public static Animation death_hit = new Animation{name="death_hit", space=N};
	}

	/// <summary>
	/// Glove overlays, each paired with the body animation that shares its base name.
	/// </summary>
	public static class GloveAnimations {
		[NonSerialized]public static GloveAnimation air_punch_down = new GloveAnimation{name="air_punch_down",companion=Player.Animations.air_punch_down};
		[NonSerialized]public static GloveAnimation air_punch_forward = new GloveAnimation{name="air_punch_forward",companion=Player.Animations.air_punch_forward};
		[NonSerialized]public static GloveAnimation air_punch_up = new GloveAnimation{name="air_punch_up",companion=Player.Animations.air_punch_up};
		[NonSerialized]public static GloveAnimation punch_down = new GloveAnimation{name="punch_down",companion=Player.Animations.punch_down};
		[NonSerialized]public static GloveAnimation punch_forward = new GloveAnimation{name="punch_forward",companion=Player.Animations.punch_forward};
		[NonSerialized]public static GloveAnimation punch_up = new GloveAnimation{name="punch_up",companion=Player.Animations.punch_up};
		[NonSerialized]public static GloveAnimation shoot_down = new GloveAnimation{name="shoot_down",companion=Player.Animations.shoot_down};
		[NonSerialized]public static GloveAnimation shoot_down_pullout = new GloveAnimation{name="shoot_down_pullout",companion=Player.Animations.shoot_down_pullout};
		[NonSerialized]public static GloveAnimation shoot_down_putback = new GloveAnimation{name="shoot_down_putback",companion=Player.Animations.shoot_down_putback};
		[NonSerialized]public static GloveAnimation shoot_forward = new GloveAnimation{name="shoot_forward",companion=Player.Animations.shoot_forward};
		[NonSerialized]public static GloveAnimation shoot_forward_pullout = new GloveAnimation{name="shoot_forward_pullout",companion=Player.Animations.shoot_forward_pullout};
		[NonSerialized]public static GloveAnimation shoot_forward_putback = new GloveAnimation{name="shoot_forward_putback",companion=Player.Animations.shoot_forward_putback};
		[NonSerialized]public static GloveAnimation shoot_up = new GloveAnimation{name="shoot_up",companion=Player.Animations.shoot_up};
		[NonSerialized]public static GloveAnimation shoot_up_pullout = new GloveAnimation{name="shoot_up_pullout",companion=Player.Animations.shoot_up_pullout};
		[NonSerialized]public static GloveAnimation shoot_up_putback = new GloveAnimation{name="shoot_up_putback",companion=Player.Animations.shoot_up_putback};
	}

	[System.Serializable]
	public enum AnimationSpace{ Grounded, Airborne, Climbing, Ceiling, Nowhere }

	[System.Serializable]
	public enum IdleChargeType{ Suit, Forced }

	/// <summary>
	/// Runs before every animation switch. When the space changes, it clears the exclusive count of
	/// the space being left and stops the glove overlay. It then plays a landing sound for the new
	/// space, unless the player is coming from Nowhere or every audio source is busy.
	/// ledgegrab_land is a Grounded clip, so it is tested before the generic grounded case; its
	/// sound depends on whether the player came from the air. Switching into Airborne plays
	/// nothing.
	/// </summary>
	public void checkForLanding(Animation animation) {
		if (animation.space != currentAnimation.space) {
			exclusiveAnimations[(int)currentAnimation.space] = 0;
			glove.Stop();
			if(currentAnimation.space != AnimationSpace.Nowhere && !audioSources.Busy ()) {
				if(animation.space == AnimationSpace.Climbing) SoundConfig.play(audioSources.GetIdle(),localSoundConfig.landWall, SoundPriority.PlayerPriority, sceneSounds);
				else if(animation.space == AnimationSpace.Ceiling) SoundConfig.play(audioSources.GetIdle(),localSoundConfig.landCeiling, SoundPriority.PlayerPriority, sceneSounds);
				else if(animation==Animations.ledgegrab_land) {
					if(currentAnimation.space == AnimationSpace.Airborne) SoundConfig.play(audioSources.GetIdle(),localSoundConfig.landLedgeAir, SoundPriority.PlayerPriority, sceneSounds);
					else SoundConfig.play(audioSources.GetIdle(),localSoundConfig.landLedgeWall, SoundPriority.PlayerPriority, sceneSounds);
				}
				else if(animation.space == AnimationSpace.Grounded) SoundConfig.play(audioSources.GetIdle(),localSoundConfig.landGround, SoundPriority.PlayerPriority, sceneSounds);
			} 
		}
	}

	/// <summary>
	/// Waits the clip's length and then calls f, whether or not another animation replaced the clip
	/// meanwhile.
	/// </summary>
	public IEnumerator afterAnimation(Animation animation, Action f) {
		yield return new WaitForSeconds(animations.GetAnimation(animation.name).length);
		f();
	}

	/// <summary>
	/// Plays the clip, mirrors it on the suit rim when the suit is owned, and schedules f for the
	/// end of the clip.
	/// </summary>
	public void playAndThen(Animation animation, Action f) {
		checkForLanding(animation);
		animations.Play(animation.name);
		if (haveSuit)
			rim.Play(animation.name);
		currentAnimation = animation;
		dirtyAnimation = false;
		StartCoroutine(afterAnimation(animation, f));
	}

	/// <summary>
	/// Same as playAndThen, but f runs immediately instead of after the clip.
	/// </summary>
	public void startAndThen(Animation animation, Action f) {
		checkForLanding(animation);
		animations.Play(animation.name);
		if (haveSuit)
			rim.Play(animation.name);
		currentAnimation = animation;
		dirtyAnimation = false;
		f();
	}

	public void playNextAnimation(Animation animation) {
		playNextAnimation(animation, false);
	}

	/// <summary>
	/// The request is skipped when the new animation is in the same space, nothing is dirty, and
	/// either that space has an exclusive clip running or this animation is already current. For
	/// example, during punch_up (exclusive, Grounded) a run request is ignored, but air_down
	/// (Airborne) goes through and checkForLanding clears the Grounded count. Nothing plays once
	/// the current animation is in Nowhere.
	/// </summary>
	public void playNextAnimation(Animation animation, bool flip) {
		if (animation.space == currentAnimation.space && !dirtyAnimation && (exclusiveAnimations[(int)animation.space] > 0 || currentAnimation == animation)) return;
		if (currentAnimation.space != AnimationSpace.Nowhere) {
			checkForLanding(animation);
			if (flip) {
				animations.Play(animation.flippedName);
				if (haveSuit)
					rim.Play(animation.flippedName);
			} else {
				animations.Play(animation.name);
				if (haveSuit)
					rim.Play(animation.name);
			}
			currentAnimation = animation;
			dirtyAnimation = false;
		}
	}

	bool interruptsDisallowed = false;
	Player.GloveAnimation currentGloveAnimation = null;

	/// <summary>
	/// Refused while a pickup holds interrupts, while the same animation is already current and not
	/// dirty, and after death.
	/// </summary>
	public bool canPlayExclusiveAnimation(Animation animation) { return ! interruptsDisallowed && (dirtyAnimation || currentAnimation != animation) && currentAnimation.space != Player.AnimationSpace.Nowhere; }

	/// <summary>
	/// Clears the space's exclusive count so the following playNextAnimation cannot be skipped for
	/// that reason.
	/// </summary>
	public void forceNonExclusiveAnimation(Animation animation, bool flip) {
		exclusiveAnimations[(int)animation.space] = 0;
		playNextAnimation(animation);
	}

	public void playExclusiveAnimation(Animation animation) { playExclusiveAnimationAndThen(animation, delegate {}); }
	/// <summary>
	/// Raises the space's count before playing. The completion callback lowers it again before
	/// calling f, so overlapping exclusive clips in one space each release their own share.
	/// </summary>
	public void playExclusiveAnimationAndThen(Animation animation, Action f) {
		if(canPlayExclusiveAnimation(animation)) {
			glove.Stop();
			++exclusiveAnimations[(int)animation.space];
			playAndThen(animation, delegate {
				reduceExclusiveSpace(animation.space);
				f();
			});
		}
	}

	public void startExclusiveAnimationAndThen(Animation animation, Action f) {
		if(canPlayExclusiveAnimation(animation)) {
			glove.Stop();
			++exclusiveAnimations[(int)animation.space];
			startAndThen(animation, delegate {
				reduceExclusiveSpace(animation.space);
				f();
			});
		}
	}

	/// <summary>
	/// Clamped at zero because checkForLanding may already have reset the count before a late
	/// callback arrives.
	/// </summary>
	public void reduceExclusiveSpace(AnimationSpace s) {
		int i = exclusiveAnimations[(int)s];
		exclusiveAnimations[(int)s] = i <= 0 ? 0 : i-1;
	}

	public bool Grounded() { return _grounded(); }

	/// <summary>
	/// Each punch needs the glove and no punch already running, and chooses the ground or air clip
	/// from _grounded.
	/// </summary>
	public void beginPunchUp() { if (haveGlove && !punching) { if(_grounded()) finishPunchAnimation(GloveAnimations.punch_up,SoundConfig.config.player.punchUp,upHand); else finishPunchAnimation(GloveAnimations.air_punch_up,SoundConfig.config.player.punchUp,upHand);} }
	public void beginPunchForward() { if (haveGlove && !punching) { if(_grounded()) finishPunchAnimation(GloveAnimations.punch_forward,SoundConfig.config.player.punchForward,forwardHand); else finishPunchAnimation(GloveAnimations.air_punch_forward,SoundConfig.config.player.punchForward,forwardHand);} }
	public void beginPunchDown() { if (haveGlove && !punching) { if(_grounded()) finishPunchAnimation(GloveAnimations.punch_down,SoundConfig.config.player.punchDown,downHand); else finishPunchAnimation(GloveAnimations.air_punch_down,SoundConfig.config.player.punchDown,downHand);} }
	/// <summary>
	/// Only starts from the ground, outside a jump and with no shot running. shootingCancelsRun
	/// lets a held direction keep the shot going until that direction has been released once (see
	/// FixedUpdate).
	/// </summary>
	public void beginShoot(Charge c) {
		if (_grounded() && !launching && !shooting) {
			shooting = true;
			shootingCancelsRun = true;
			shootingPhase = ShootPhase.Pullout;
			SetShootCharge(c);
		}
	}
	bool shootOperation = false;
	StaffBeam staffBeam;
	StaffChargeHand staffChargeHand;

	/// <summary>
	/// Only one instance runs, guarded by shootOperation. Each cycle sets Pullout for one frame,
	/// stays Active while shooting (casting staffRay every frame), then holds Putback for the
	/// putback clip's length. Re-pressing during putback starts another cycle. Leaving the ground
	/// at any check ends the shot.
	/// </summary>
	public IEnumerator shoot() {
		if (shooting && ! shootOperation) {
			while(true) {
				shootOperation = true;
				shootingPhase = ShootPhase.Pullout;
				yield return null;
				if (!_grounded()) break;
				if (shooting) {
					shootingPhase = ShootPhase.Active;
					while(shooting) {
						staffRay();
						yield return null;
						if (!_grounded()) break;
					}
					if (!_grounded()) break;
					shootingPhase = ShootPhase.Putback;
					yield return new WaitForSeconds(animations.GetAnimation(currentShootPutBackAnimation().name).length);
				} else {
					shootingPhase = ShootPhase.Putback;
					yield return new WaitForSeconds(animations.GetAnimation(currentShootPutBackAnimation().name).length);
				}
				if (!shooting) break;
			}
			if (shooting) endShoot();
			shootingPhase = ShootPhase.None;
			shootOperation = false;
		}
	}
	/// <summary>
	/// The charge sounds change only if a shot was running, but the beam and charge-hand objects
	/// are destroyed in any case.
	/// </summary>
	public void endShoot() {
		if (shooting) {
			chargeSoundEmitter.ManualChargeChange(shootCharge,Charge.Neutral);
			chargeSoundEmitter.DeactivateGroup(staffChargeSoundIndex);
		}
		shooting = false;
		if (staffBeam) Destroy (staffBeam.gameObject);
		if (staffChargeHand) Destroy (staffChargeHand.gameObject);
	}
	public void staffRay() {
		// Three local origins: in front at hand height, and two offset points used for the
		// vertical shots.
		Vector3 rayPoint = localTransform.TransformPoint(new Vector3(.15f,-.08f)), rayUp = localTransform.TransformPoint(new Vector3(.05f,-.6f)), rayDown = localTransform.TransformPoint(new Vector3(.05f,.7f));
		// Each row holds origin, direction and length; the row is picked by
		// (int)shootingDirection. The Forward direction carries localScale.x, so it follows
		// facing. The None row has zero direction.
		object[] chosen = new object[][]{
			new object[]{rayPoint, Vector3.zero, 0f},
			new object[]{rayPoint, new Vector3(localTransform.localScale.x,0), StaffBeam.range},
			new object[]{rayUp, new Vector3(0,-1), StaffBeam.range},
			new object[]{rayDown, new Vector3(0,1), StaffBeam.range}
		} [(int)shootingDirection];
		RaycastHit raycast = new RaycastHit();
		// The beam object is created on the first ray and reused afterwards.
		if (staffBeam) staffBeam.Raycast(localTransform.localScale, (Vector3)chosen[0], (Vector3)chosen[1], ref raycast, shootCharge);
		else staffBeam = StaffBeam.CreateBeam(localTransform, localTransform.localScale, (Vector3)chosen[0], (Vector3)chosen[1], ref raycast, shootCharge);
		if (!staffBeam.raycastFail) {
			// On a hit, a charged hand object with a box collider on layer 8 is created once,
			// parented to the player, and moved to the hit point every frame.
			if (!staffChargeHand) {
				GameObject gameObject = new GameObject ("StaffChargeHand", typeof(BoxCollider));
				gameObject.layer = 8;
				gameObject.transform.localScale = new Vector3 (.5f, .5f, 1);
				gameObject.transform.parent = localTransform;
				staffChargeHand = gameObject.AddComponent<StaffChargeHand> ();
				staffChargeHand.charge = shootCharge;
			}
			staffChargeHand.transform.position = raycast.point;
			Debug.DrawLine((Vector3)chosen[0], raycast.point, Color.green, 0.05f);
		}
	}
	/// <summary>
	/// Up wins over down, and anything else shoots forward.
	/// </summary>
	public void updateShootingDirection(){
		if(buttons.moveUp) shootingDirection = ShootDirection.Up;
		else if(buttons.moveDown) shootingDirection = ShootDirection.Down;
		else shootingDirection = ShootDirection.Forward;
	}
	/// <summary>
	/// Called each still, grounded step while a shoot phase is set. It starts the coroutine if it
	/// is not running, then requests the clip for the current phase; the None phase falls through
	/// to the putback clip.
	/// </summary>
	public void standAndShoot() {
		if (! shootOperation) StartCoroutine(shoot());
		updateShootingDirection ();
		if (shootingPhase == ShootPhase.Pullout)
			playExclusiveAnimation(currentShootPullOutAnimation());
		else if (shootingPhase == ShootPhase.Active)
			playExclusiveAnimation(currentShootActiveAnimation());
		else
			playExclusiveAnimation(currentShootPutBackAnimation());
		return;
	}

	public Animation currentShootPullOutAnimation() { return shootingDirection==ShootDirection.Down ? Animations.shoot_down_pullout : ( shootingDirection==ShootDirection.Forward ? Animations.shoot_forward_pullout : Animations.shoot_up_pullout ); }
	public Animation currentShootActiveAnimation() { return shootingDirection==ShootDirection.Down ? Animations.shoot_down : ( shootingDirection==ShootDirection.Forward ? Animations.shoot_forward : Animations.shoot_up ); }
	public Animation currentShootPutBackAnimation() { return shootingDirection==ShootDirection.Down ? Animations.shoot_down_putback : ( shootingDirection==ShootDirection.Forward ? Animations.shoot_forward_putback : Animations.shoot_up_putback ); }
	
	/// <summary>
	/// Plays the punch sound for the hand's charge and sets that hand's flag. It then plays the
	/// body clip exclusively, and its callback clears all punch flags and the glove overlay. The
	/// glove overlay is shown only for a charged hand.
	/// </summary>
	public void finishPunchAnimation(GloveAnimation a,SoundGroupTriPolarized soundGroup,ChargeHand hand) {
		if(canPlayExclusiveAnimation(a.companion)) {
			SoundConfig.play(audioSources.GetIdle(),soundGroup, hand.charge, SoundPriority.PlayerPriority, sceneSounds);
			if(haveGlove) hand.BeginPunch();
			if(hand==upHand) punchingUp = true;
			else if(hand==forwardHand) punchingForward = true;
			else if(hand==downHand) punchingDown = true;
			playExclusiveAnimationAndThen(a.companion, delegate {
				currentGloveAnimation = null;
				punchingUp = punchingForward = punchingDown = false;
			});
			if(hand.charge!=Charge.Neutral) {
				currentGloveAnimation = a;
				glove.Play(a.name);
				gloveSprite.enabled = true;
			}
		}
	}
	public void endPunchUp() { upHand.EndPunch(); }
	public void endPunchForward() { forwardHand.EndPunch(); }
	public IEnumerator endPunchDown() { downHand.EndPunch(); return null; }
	/// <summary>
	/// Punch-hit sound, chosen by the charge of the hit.
	/// </summary>
	public void OnPunchHit(Charge c) { SoundConfig.play(audioSources.GetIdle(),localSoundConfig.punchHitCharge,c,SoundPriority.PlayerPriority, sceneSounds); }

	bool ledgeLandForbidden = false;
	/// <summary>
	/// Forbidding also calls letGoOfLedge, and no ledgeLand succeeds while the flag is set.
	/// </summary>
	public void SetLedgeLandForbidden(bool f) { if(f) letGoOfLedge(); ledgeLandForbidden = f; }

	/// <summary>
	/// Ignored during an ongoing ledge landing or wall launch. It switches the body to kinematic,
	/// interpolates the collider over the landing clip and snaps onto the ledge. If the ledge's
	/// parent has a rigidbody, the player is parented to it so it rides along. ledgeLandRecover
	/// follows when the clip ends.
	/// </summary>
	public void ledgeLand(Ledge ledge) {
		if (! ledgeLanding && ! wallLaunching && ! ledgeLandForbidden) {
			canBlink = false;
			localbody.isKinematic = true;
			ledgeLanding = true;
			frameInterpolation = new FrameInterpolation(animations.GetAnimation(Animations.ledgegrab_land.name), Time.fixedDeltaTime, sprite.scale, sprite.offset);
			Transform parent = ledge.transform.parent;
			if (parent && parent.GetComponent<Rigidbody>()) localTransform.parent = parent;
			StartCoroutine(snapToLedge(ledge));
			playExclusiveAnimationAndThen(Animations.ledgegrab_land, delegate {
				frameInterpolation = null;
				ledgeLandRecover();
			});
		}
	}
	
	public void ledgeLandRecover() {
		// The idle clip's callback runs at once. If up or jump was pressed during the landing, the
		// climb starts straight away; otherwise the player is marked as hanging.
		startExclusiveAnimationAndThen(Animations.ledgegrab_idle, delegate {
			canBlink = true;
			ledgeLanding = false;
			if (ledgeLandClimbing) {
				_climb();
				ledgeLandClimbing = false;
			} else {
				ledgeHanging = true;
				ledgeHangingAny = true;
			}
		});
	}

	/// <summary>
	/// Over ceil(0.1 / fixedDeltaTime) steps, moves the transform so the point at the sprite offset
	/// travels linearly onto the ledge, using matrices captured at the start. With a fixedDeltaTime
	/// of 0.02 that is 5 steps; at the last step the expression reduces to ledge minus offset, so
	/// the sprite offset lands exactly on the ledge.
	/// </summary>
	public IEnumerator snapToLedge(Ledge ledge) {
		float movementSeconds = 0.1f;
		Matrix4x4 toLocal = localTransform.worldToLocalMatrix;
		Matrix4x4 toWorld = localTransform.localToWorldMatrix;
		float frames = Mathf.Ceil(movementSeconds/Time.fixedDeltaTime);
		Vector2 oPos = sprite.offset;
		for(int i=1;i<=frames;++i) {
			localTransform.position = toWorld.MultiplyPoint3x4(((frames-i)*oPos + (Vector2)(i*toLocal.MultiplyPoint3x4(ledge.transform.position)))/frames-oPos);
			yield return new WaitForFixedUpdate();
		}
	}

	bool launchBlocked = false;
	protected Rigidbody launchingFrom = null;

	/// <summary>
	/// Needs ground or ground grace and no launch block. The force is the missing upward momentum
	/// divided by fixedDeltaTime. With jumpMomentum 12, mass 1, vertical speed 0 and a step of
	/// 0.02, that is 600, which NewAddForce turns into an impulse of 12 (18 on a super jump). A
	/// body launched from receives the opposite force.
	/// </summary>
	public void endLaunch() {
		if(! _grounded(true) || launchBlocked) return;
		if(!audioSources.Busy ()) SoundConfig.play(audioSources.GetIdle(),localSoundConfig.jumpGround, SoundPriority.PlayerPriority, sceneSounds);
		float realSpeed = localbody.mass * localbody.velocity.y;
		float theoreticalForce = (jumpMomentum-realSpeed)/Time.fixedDeltaTime;
		if (superJump) theoreticalForce *= 1.5f;
		Vector2 force = new Vector2(0,theoreticalForce);
		if (launchingFrom) launchingFrom.AddForce(-force);
		NewAddForce(force);
		StartCoroutine(launchBlock());
	}
	/// <summary>
	/// Blocks another launch for two physics steps, then clears ground graces so leftover grace
	/// cannot fire a second jump.
	/// </summary>
	public IEnumerator launchBlock() {
		launchBlocked = true;
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		launchBlocked = false;
		contactAwareBody.CleanGroundGraces();
	}

	public void endWallLaunch() {
		SoundConfig.play(audioSources.GetIdle(),localSoundConfig.jumpWall, SoundPriority.PlayerPriority, sceneSounds);
		Vector3 realSpeed = localbody.mass * localbody.velocity;
		// A 45 degree launch away from the facing side: each axis gets jumpMomentum times 1/sqrt
		// 2. For example, with localScale (1,1) and a jumpMomentum of 12 the target is about
		// (-8.49, 8.49).
		Vector3 requiredSpeed = Vector3.Scale(localTransform.localScale, new Vector3(-jumpMomentum, jumpMomentum, 0)) * 0.70710678f;
		Vector3 theoreticalForce = (requiredSpeed-realSpeed)/Time.fixedDeltaTime;
		// Restores normal gravity and drag, which climbing had replaced.
		gravity.y = gravityForce;
		localbody.drag = currentDrag;
		NewAddForce(theoreticalForce);
	}
	
	/// <summary>
	/// After a landing clip: nearly still horizontally plays the idle tween, anything faster goes
	/// straight to running.
	/// </summary>
	public void recover() {
		if (_grounded() && !launching) {
			if (_stopSpeed(new Vector3(localbody.velocity.x,0,0))) playExclusiveAnimation(Animations.air_land_idle_tween);
			else playNextAnimation(Animations.run);
		}
	}
	
	public void footstepSound() {
		if(!audioSources.Busy ()) {
			if(rainy) SoundConfig.play(audioSources.GetIdle(),localSoundConfig.footstepsRainy, SoundPriority.PlayerPriority, sceneSounds);
			else SoundConfig.play(audioSources.GetIdle(),localSoundConfig.footstepsGround, SoundPriority.PlayerPriority, sceneSounds);
		}
	}
	public void footstepWallSound() {
		if(!audioSources.Busy ()) {
			SoundConfig.play(audioSources.GetIdle(),localSoundConfig.footstepsWallStone,SoundPriority.PlayerPriority, sceneSounds);
			SoundConfig.play(audioSources.GetIdle(),localSoundConfig.footstepsWallIvy,SoundPriority.PlayerPriority, sceneSounds);
		}
	}
	public void handstepSound() { if(!audioSources.Busy ()) {SoundConfig.play(audioSources.GetIdle(),localSoundConfig.handsteps,SoundPriority.PlayerPriority, sceneSounds);} }

	/// <summary>
	/// Stored as an end time. Setting 3 at time 10 makes the end 13, so reading at 12 gives 1, and
	/// any time after 13 gives 0.
	/// </summary>
	float forcedChargeEndTime;
	public float forcedCharge { get { return Mathf.Max(0,forcedChargeEndTime-Time.time); } set { forcedChargeEndTime = Time.time+value; } }
	float forcedChargeGracePeriodEndTime;
	public float forcedChargeGracePeriod { get { return Mathf.Max(0,forcedChargeGracePeriodEndTime-Time.time); } set { forcedChargeGracePeriodEndTime = Time.time+value; } }
	/// <summary>
	/// The player cannot be force-charged, eaten or pushed during a blink.
	/// </summary>
	public bool CanGetForceCharged() { return ! blinking; }
	public bool CanGetEaten() { return ! blinking; }
	public bool CanGetPushed() { return ! blinking; }

	int forcedChargeSoundIndex;
	int suitChargeSoundIndex;
	int staffChargeSoundIndex;
	/// <summary>
	/// A zero duration is ignored. The forced charge cancels shooting and the voluntary suit
	/// charge. ForcedChargeEnd starts only if none was running; otherwise the new end time simply
	/// extends the running one.
	/// </summary>
	public void SetForceCharge(Charge c,float d) {
		if(d!=0) {
			endShoot();
			chargeSoundEmitter.ActivateGroup(forcedChargeSoundIndex);
			zapSprite.enabled = true;
			zapController.enabled = true;
			zapController.isForced = true;
			zapController.ColorUpdate();
			if(c==Charge.Positive) zap.Play("start_forced_positive"); else if(c==Charge.Negative) zap.Play("start_forced_negative");
			attractor.enabled = true;
			attractor.SetCharge(c);
			activeSuit = false;
			float old = forcedCharge;
			forcedCharge = d;
			forcedChargeGracePeriod = 1;
			if(old==0) StartCoroutine(ForcedChargeEnd());
		}
	}

	public IEnumerator ForcedChargeEnd() {
		while(forcedCharge != 0) yield return new WaitForSeconds(forcedCharge);
		chargeSoundEmitter.DeactivateGroup(forcedChargeSoundIndex);
		zapSprite.enabled = false;
		zapController.enabled = false;
		attractor.enabled = false;
		attractor.SetCharge(Charge.Neutral);
	}

	public void RestartVoluntaryCharge() {
		// Positive takes precedence when both charge buttons are held.
		if(buttons.positive || buttons.suitPositive) SetUncheckedVoluntaryCharge(Charge.Positive);
		else if(buttons.negative || buttons.suitNegative) SetUncheckedVoluntaryCharge(Charge.Negative);
	}
	/// <summary>
	/// Skips the restart when the attractor already has this charge.
	/// </summary>
	public void SetVoluntaryCharge(Charge c) { if(attractor.charge != c) SetUncheckedVoluntaryCharge(c); }
	public void SetUncheckedVoluntaryCharge(Charge c) {
		chargeSoundEmitter.ActivateGroup(suitChargeSoundIndex);
		zapSprite.enabled = true;
		zapController.enabled = true;
		zapController.isForced = false;
		zapController.ColorUpdate();
		if(c==Charge.Positive) zap.Play("start_positive"); else if(c==Charge.Negative) zap.Play("start_negative");
		attractor.enabled = true;
		attractor.SetCharge(c);
		bool old = activeSuit;
		activeSuit = true;
		// The polling coroutine starts only on the first activation; later calls just change the
		// charge.
		if(!old) StartCoroutine(VoluntaryChargeEnd ());
	}


	public IEnumerator VoluntaryChargeEnd() {
		while(((buttons.positive || buttons.negative) && buttons.suitToggledOn || (buttons.suitPositive || buttons.suitNegative)) && activeSuit) yield return new WaitForSeconds(Time.fixedDeltaTime);
		chargeSoundEmitter.DeactivateGroup(suitChargeSoundIndex);
		if(activeSuit) {
			activeSuit = false;
			zapSprite.enabled = false;
			zapController.enabled = false;
			attractor.enabled = false;
			attractor.SetCharge(Charge.Neutral);
		}
	}

	/// <summary>
	/// Spawn phase: keeps the grounded kinematicEndPhase set in Awake until real ground contact
	/// exists.
	/// </summary>
	public IEnumerator KinematicGroundTransition() {
		while(!contactAwareBody.IsGrounded()) yield return new WaitForFixedUpdate();
		kinematicEndPhase = null;
	}

	/// <summary>
	/// The charge hand, if present, and the charge sounds follow the new charge.
	/// </summary>
	public void SetShootCharge(Charge c) {
		chargeSoundEmitter.ActivateGroup(staffChargeSoundIndex);
		Charge old = shootCharge;
		shootCharge = c;
		if(staffChargeHand) staffChargeHand.charge = c;
		chargeSoundEmitter.ManualChargeChange(old,c);
	}

	public void SetRainyGraphical(bool r) {}
	public void SetRainyAudible(bool r) { rainy = r;}
	
	public void Awake() {
		// Both values scale with the timestep; at 0.02 they give 135 and 570. The bands below then
		// replace climbDrag with fixed values, for example 45 for any timestep between 0.006 and
		// 0.007.
		climbDrag = 6750*Time.fixedDeltaTime;
		maxClimbForce = 28500*Time.fixedDeltaTime;
		bool b = Time.fixedDeltaTime<0.009f && Time.fixedDeltaTime>0.008f;
		if( b ) {
			climbDrag = 48.12835f;
		} else {
			bool b1 = Time.fixedDeltaTime<0.007f && Time.fixedDeltaTime>0.006f;
			if( b1 ) {
				climbDrag = 45f;
			} else {
				bool b2 = Time.fixedDeltaTime<0.0055f && Time.fixedDeltaTime>0.0045f;
				if( b2 ) {
					climbDrag = 38.84891f;
				} else {
					bool b3 = Time.fixedDeltaTime<0.011f && Time.fixedDeltaTime>0.0099f;
					if( b3 ) {
						climbDrag = 49.09095f;
					} else {
						bool b4 = Time.fixedDeltaTime<0.014f && Time.fixedDeltaTime>0.012f;
						if( b4 ) {
							climbDrag = 43.33339f;
						}
					}
				}
			}
		}
		// A second player still takes over the static reference after the error is logged.
		if (player) Debug.LogError(this + " is spawning, but " + player + " is already present.", player);
		player = this;
		localTransform = transform;
		canBlink = true;
		box = this.collider as BoxCollider;
		_buildVertsFromBox();
		defaultColliderSize = box.size;
		fullScale = localTransform.localScale;
		// Must precede any animation name lookup, including the ones made through
		// currentAnimation.
		Animation.player = this;
		currentAnimation = Animations.idle;
		localSoundConfig = SoundConfig.config.player;
		attractor = this.GetComponent<Attractor>();
		attractor.enabled = false;
		audioSources = this.GetComponent<AudioSourcePool>();
		chargeSoundEmitter = this.GetComponent<ChargeSoundEmitter>();
		// Three charge sound groups are registered. Their indexes are kept for the activate and
		// deactivate calls; the staff group passes false.
		forcedChargeSoundIndex = chargeSoundEmitter.AddChargeSoundTripple( localSoundConfig.forcedStartCharge , localSoundConfig.forcedMaintainCharge , localSoundConfig.forcedLooseCharge );
		suitChargeSoundIndex = chargeSoundEmitter.AddChargeSoundTripple( localSoundConfig.suitStartCharge , localSoundConfig.suitMaintainCharge , localSoundConfig.suitLooseCharge );
		staffChargeSoundIndex = chargeSoundEmitter.AddChargeSoundTripple( localSoundConfig.staffStartCharge , localSoundConfig.staffMaintainCharge , localSoundConfig.staffLooseCharge , false );
		localbody = this.rigidbody;
		sprite = this.GetComponentInChildren<AnimationHandler>().GetComponent<exSprite>();
		animations = this.GetComponentInChildren<AnimationHandler>().GetComponent<exSpriteAnimation>();
		zapController = this.GetComponentInChildren<Zap>();
		zap = zapController.GetComponent<exSpriteAnimation>();
		zapSprite = zapController.GetComponent<exSprite>();
		glove = this.GetComponentInChildren<Glove>().GetComponent<exSpriteAnimation>();
		gloveSprite = this.GetComponentInChildren<Glove>().GetComponent<exSprite>();
		rimFader = this.GetComponentInChildren<SuitRim>();
		rim = rimFader.GetComponent<exSpriteAnimation>();
		contactAwareBody = GetComponent<ContactAwareBody>();
		contactAwareBody.SetListener(this);
		buttons = GetComponent<PlayerInputController>();
		buttons.SetListener(this);
		upHand = GetComponentInChildren<UpHand>();
		forwardHand = GetComponentInChildren<ForwardHand>();
		downHand = GetComponentInChildren<DownHand>();
		grabHand = GetComponentInChildren<GrabHand>();
		gravityForce = gravity.y;
		// A grounded end phase at spawn; KinematicGroundTransition clears it once contact is
		// detected.
		kinematicEndPhase = new KinematicEndPhase{grounded=true, speed=new Vector3(0,0,0), turnAround=false};
		localSoundConfig.PreloadPersistentSounds();
		StartCoroutine(KinematicGroundTransition());
		// Input is blocked for the first second after spawning.
		StartCoroutine(BlockMovementForSeconds(1));
	}

	public void PrePreloadSounds() {
		SoundConfig.config.player.PreloadPersistentSounds();
	}

	public void Start(){
		this.canBlink = true;
		zapSprite.enabled = false;
		zapController.enabled = false;
		gloveSprite.enabled = false;
	}

	/// <summary>
	/// Static, so the clip lists survive a player being destroyed and respawned. SetAnimations
	/// replaces them and InitializeSpriteAnimations loads them into the body and rim animators.
	/// </summary>
	[NonSerialized]static List<exSpriteAnimClip> characterAnimations = new List<exSpriteAnimClip>();
	[NonSerialized]static List<exSpriteAnimClip> suitrimAnimations = new List<exSpriteAnimClip>();
	public void RestartIdleAnimation() {
		InitializeSpriteAnimations ();
		// Dirty forces idle to replay even if it is already current.
		dirtyAnimation = true;
		playNextAnimation (Animations.idle);
	}

	public void EnterWatchZone(bool ignorant) { watchingIgnorantly = ignorant; buttons.AllowWatch(); }
	public void LeaveWatchZone() { watching = false; buttons.ResetWatch(); }

	public void WalkBlockedRight() { buttons.BlockMoveRight(); }
	public void WalkBlockedLeft() { buttons.BlockMoveLeft(); }
	public void StopForcedWalk() { buttons.Unblock(); }
	GameObject externalPickupObjectToDestroy = null;
	public void OnRemovePickupObject() { Destroy(externalPickupObjectToDestroy); }
	/// <summary>
	/// Each pickup swaps in the new clip sets, sets its item flag, freezes input and plays its grab
	/// clip. interruptsDisallowed is set only after the call, because canPlayExclusiveAnimation
	/// checks it and would refuse the grab clip itself. The callback lifts both. The pickup object
	/// waits in externalPickupObjectToDestroy until OnRemovePickupObject.
	/// </summary>
	public void PickUpGlove(GameObject gloveObjectToDestroy, List<exSpriteAnimClip> newCharacterAnimations, List<exSpriteAnimClip> newSuitAnimations) {
		SetAnimations (newCharacterAnimations, newSuitAnimations);
		InitializeSpriteAnimations ();
		externalPickupObjectToDestroy = gloveObjectToDestroy;
		haveGlove = true;
		buttons.BlockNone();
		playExclusiveAnimationAndThen(Animations.glovegrab, delegate {
			interruptsDisallowed = false;
			buttons.Unblock();
		});
		interruptsDisallowed = true;
	}

	public void PickUpBlink(GameObject blinkObjectToDestroy, List<exSpriteAnimClip> newCharacterAnimations, List<exSpriteAnimClip> newSuitAnimations) {
		SetAnimations (newCharacterAnimations, newSuitAnimations);
		InitializeSpriteAnimations ();
		externalPickupObjectToDestroy = blinkObjectToDestroy;
		haveBlink = true;
		buttons.BlockNone();
		playExclusiveAnimationAndThen(Animations.bootsgrab, delegate {
			interruptsDisallowed = false;
			buttons.Unblock();
		});
		interruptsDisallowed = true;
	}

	public void PickUpSuit(GameObject suitObjectToDestroy, List<exSpriteAnimClip> newCharacterAnimations, List<exSpriteAnimClip> newSuitAnimations) {
		SetAnimations (newCharacterAnimations, newSuitAnimations);
		InitializeSpriteAnimations ();
		externalPickupObjectToDestroy = suitObjectToDestroy;
		haveSuit = true;
		buttons.BlockNone();
		playExclusiveAnimationAndThen(Animations.hoodgrab, delegate {
			interruptsDisallowed = false;
			buttons.Unblock();
		});
		interruptsDisallowed = true;
	}

	public void PickUpStaff(GameObject staffObjectToDestroy, List<exSpriteAnimClip> newCharacterAnimations, List<exSpriteAnimClip> newSuitAnimations) {
		SetAnimations (newCharacterAnimations, newSuitAnimations);
		InitializeSpriteAnimations ();
		externalPickupObjectToDestroy = staffObjectToDestroy;
		haveStaff = true;
		buttons.BlockNone();
		playExclusiveAnimationAndThen(Animations.staffgrab, delegate {
			interruptsDisallowed = false;
			buttons.Unblock();
		});
		interruptsDisallowed = true;
	}

	public void PickUpCrown(GameObject crownObject) {
		buttons.BlockNone();
		externalPickupObjectToDestroy = crownObject;
		carryingCrown = true;
		buttons.carryingCrown = true;
		// Carrying the crown switches the toggled suit off through the normal toggle.
		if(buttons.suitToggledOn) OnSuitButton();
		playExclusiveAnimationAndThen(Animations.crowngrab, delegate {
			interruptsDisallowed = false;
			buttons.Unblock();
		});
		interruptsDisallowed = true;
	}
	public static void SetAnimations(List<exSpriteAnimClip> characterAnim, List<exSpriteAnimClip> suitAnim) {
		characterAnimations = characterAnim;
		suitrimAnimations = suitAnim;
	}

	public void InitializeSpriteAnimations() {
		animations.RemoveAllAnimations (true);
		animations.AddAnimations (characterAnimations);
		rim.RemoveAllAnimations (true);
		rim.AddAnimations (suitrimAnimations);
	}

	/// <summary>
	/// Blocks the menu and input. The wear-crown path is chosen when every Orb flag in the saved
	/// game is true; otherwise the crown is tossed. The two watch clips play in sequence first.
	/// </summary>
	public void EndSequence() {
		MenuPrefabLoader.loader.menuBlocked = true;
		buttons.BlockNone();
		bool blinkFound = false;
		SavedGame.Load((s) => {
			if(s.orbsFound.NumTrue() == Enum.GetValues(typeof(Orb)).Length) blinkFound=true;
		});
		carryingCrown = false;
		playExclusiveAnimationAndThen(Animations.watch_crown, delegate {
			playExclusiveAnimationAndThen(Animations.watch_crown_idle, delegate {
				if (blinkFound) {
					SoundConfig.play(audioSources.GetIdle(),localSoundConfig.endscene_wear_crown,SoundPriority.PlayerPriority, sceneSounds);
					WearCrown(true);
					playExclusiveAnimationAndThen(Animations.wear_crown, MoveToVictoryPosition);
				} else {
					SoundConfig.play(audioSources.GetIdle(),localSoundConfig.endscene_crown_toss,SoundPriority.PlayerPriority, sceneSounds);
					playExclusiveAnimation(Animations.crown_toss);
				}
			});
		});
	}

	/// <summary>
	/// Restores visibility, drops the crown state and the worn crown, and gives input back.
	/// </summary>
	public void SpecialEnding() {
		sprite.enabled = true;
		carryingCrown = false;
		buttons.carryingCrown = false;
		watchingIgnorantly = false;
		WearCrown (false);
		UnBlockMovement ();
	}

	/// <summary>
	/// Fist clip, then teleport clip; input stays blocked at the end.
	/// </summary>
	public void MoveToVictoryPosition() {
		SoundConfig.play(audioSources.GetIdle(),localSoundConfig.endscene_victory_fist, SoundPriority.PlayerPriority, sceneSounds);
		playExclusiveAnimationAndThen(Animations.crown_fist, delegate {
			SoundConfig.play(audioSources.GetIdle(),localSoundConfig.endscene_teleport, SoundPriority.PlayerPriority, sceneSounds);
			playExclusiveAnimationAndThen(Animations.crown_teleport, delegate{
				buttons.BlockNone();
			});
		});
	}

	public void ThrowCrown() {
		// Spawns 0.45 to the right and 0.11 forward, then pushes it up and to the right with a
		// spin.
		GameObject newCrown = (GameObject)Instantiate(throwableCrown,localTransform.position + 0.11f*Vector3.forward + 0.45f*Vector3.right,Quaternion.identity);
		newCrown.rigidbody.AddForce(new Vector3(8,4,0),ForceMode.Impulse);
		newCrown.rigidbody.AddRelativeTorque(Vector3.back,ForceMode.Impulse);
	}

	public void WearCrown(bool wearCrown) {
		if (wearCrown) {
			// The worn crown is parented to the player so it follows, at local z 0.11.
			activeCrown = (GameObject)Instantiate(wearableCrown,localTransform.position, Quaternion.identity);
			activeCrown.transform.parent=localTransform;
			activeCrown.transform.localPosition = new Vector3(0,0,0.11f);
		} else Destroy(activeCrown);
	}

	public IEnumerator BlockMovementForSeconds (float seconds) {
		buttons.BlockNone ();
		yield return new WaitForSeconds(seconds);
		buttons.Unblock ();
	}

	public void BlockMovement() {
		buttons.BlockNone ();
	}

	public void UnBlockMovement() {
		buttons.Unblock();
	}


	public void OnFrontContact() {}
	public void OnGroundContactLost() {}
	/// <summary>
	/// Counts as a landing only after real air time: a dynamic body, no end phase, liftOff set and
	/// a height change of more than 0.1 since lift-off. Any running punch is ended before the
	/// landing clip, and recover runs afterwards.
	/// </summary>
	public void OnGroundContact() {
		if (!localbody.isKinematic && kinematicEndPhase == null && liftOff) {
			if(Mathf.Abs(localTransform.position.y-liftOffPosition.y) > 0.1f) {
				if(punchingUp) upHand.EndPunch();
				else if(punchingForward) forwardHand.EndPunch();
				else if(punchingDown) downHand.EndPunch();
				punchingUp = punchingForward = punchingDown = false;
				playExclusiveAnimationAndThen(Animations.air_land, recover);
			}
		}
	}

	public void OnCeilingContact() {
		// Ceiling landing is skipped during punches.
		if (!localbody.isKinematic && !punching)
			playExclusiveAnimationAndThen(Animations.hang_land, recover);
	}

	public bool _grounded() { return _grounded(false); }

	public bool _grounded(bool acceptIfGracing) {
		// During an end phase its grounded flag decides. Otherwise contact decides, and with
		// acceptIfGracing a ground grace period also counts.
		return kinematicEndPhase == null ? (contactAwareBody.IsGrounded() || (acceptIfGracing && contactAwareBody.GroundGracing()) ? true : false) : kinematicEndPhase.grounded;
	}
	public bool _turnedLeft() { return localTransform.localScale.x < 0; }

	/// <summary>
	/// Compares squared speed against 0.16, so any speed below 0.4 counts as stopped; the lower
	/// bound always holds. (0.3,0,0) gives 0.09, which is stopped; (0.5,0,0) gives 0.25, which is
	/// not.
	/// </summary>
	public bool _stopSpeed(Vector3 s) {
		float stopSpeed = 0.16f;
		float speed = s.sqrMagnitude;
		return -1*stopSpeed<speed && speed < stopSpeed;
	}

	public Vector3 _spritePosition() {
		// Center of the sprite's bounding rect.
		Rect r = sprite.boundingRect;
		return new Vector3(r.x+r.width/2f, r.y+r.height/2f,0);
	}

	/// <summary>
	/// Center of the trimmed frame relative to the full frame's center, with y flipped, scaled by
	/// the sprite scale and added to the sprite offset. For a 100x100 frame trimmed to x 20..60 and
	/// y 10..50, the center is (40,70), and subtracting (50,50) gives (-10,20) before scaling.
	/// </summary>
	public Vector2 _spritePosition(exAtlas.Element element) {
		Rect trim = element.trimRect;
		int w = element.originalWidth;
		int h = element.originalHeight;
		Vector2 elementCenter = new Vector2((trim.xMin+trim.xMax)/2f, h-(trim.yMin+trim.yMax)/2f);
		Vector2 offsetWorldSize = new Vector2(w,h)*0.5f;
		Vector2 offsetWorld = elementCenter - offsetWorldSize;
		Vector2 spriteOffsetWorld = Vector2.Scale(sprite.scale, offsetWorld);
		return sprite.offset + spriteOffsetWorld;
	}

	public void _customCollider(Vector2 position, Vector2 size) {
		localTransform.localPosition = localTransform.localPosition*1;
		// The collider is rebuilt from the given center and size, then verts and the attractor are
		// refreshed to match.
		box.center = position;
		box.size = size;
		_buildVertsFromBox();
		attractor.UpdateVertsAndSize();
	}

	public void _customCollider(Rect r) {
		localTransform.localPosition = localTransform.localPosition*1;
		box.center = new Vector3(r.x+r.width/2f, r.y+r.height/2f,0);
		box.size = new Vector3(r.width, r.height, 1);
		_buildVertsFromBox();
		attractor.UpdateVertsAndSize();
	}

	public void _customZap(Vector2 position) { zap.transform.localPosition = position; }

	public void _customZap(Rect r) { zap.transform.localPosition = new Vector3(r.x + r.width/2f, r.y+r.height/2f,0); }

	/// <summary>
	/// Back to the default box centered on the transform.
	/// </summary>
	public void _resetColliderPosition() {
		box.center = Vector3.zero;
		box.size = defaultColliderSize;
		_buildVertsFromBox();
		attractor.UpdateVertsAndSize();
	}
	
	public void _resetZapPosition() { zap.transform.localPosition = new Vector3(0,0,zap.transform.localPosition.z); }

	public void _buildVertsFromBox() {
		float w = box.size.x*0.5f, h = box.size.y*0.5f;
		float cx = box.center.x, cy = box.center.y;
		verts = new Vector2[] {
			new Vector2(cx-w, cy-h), 
			new Vector2(cx-w, cy+h), 
			new Vector2(cx+w, cy+h), 
			new Vector2(cx+w, cy-h)};
	}

	/// <summary>
	/// Unparents from any moving ledge and gives the end phase one physics step to act before
	/// _endKinematicMode clears it.
	/// </summary>
	public void _stopKinematicMode(KinematicEndPhase ef) {
		localbody.isKinematic = false;
		localTransform.parent = null;
		canBlink = true;
		kinematicEndPhase = ef;
		StartCoroutine(_endKinematicMode());
	}
	
	public IEnumerator _endKinematicMode() {
		yield return new WaitForFixedUpdate();
		kinematicEndPhase = null;
	}

	/// <summary>
	/// Offset between the sprite center on the last frame of endAnimation and on the first frame of
	/// nextAnimation. It is used as the camera tracking target so the view can follow a climb or
	/// launch ahead of the warp.
	/// </summary>
	public Vector3 _animationEndPos(string endAnimation, string nextAnimation) {
		List<exSpriteAnimClip.FrameInfo> endInfos = animations.GetAnimation (endAnimation).clip.frameInfos;
		exSpriteAnimClip.FrameInfo lastEndInfo = endInfos [endInfos.Count - 1];
		exSpriteAnimClip.FrameInfo nextStartInfo = animations.GetAnimation(nextAnimation).clip.frameInfos [0];
		Vector2 endSpriteWorldPosition = _spritePosition (lastEndInfo.atlas.elements [lastEndInfo.index]);
		Vector2 startSpriteWorldPosition = _spritePosition (nextStartInfo.atlas.elements [nextStartInfo.index]);
		Vector2 endPos = endSpriteWorldPosition - startSpriteWorldPosition;
		return new Vector3 (endPos.x, endPos.y, 0);
	}

	public Vector3 _moveTowards(Vector3 curPos, Vector3 endPos, float endTime) {
		// Eases by the steps still left. With 4 steps left, a current value of 0 and an end of 8,
		// it returns 2, then 4, then 6, and 8 on the last step. At least one step is assumed, so
		// past the end time it returns endPos.
		float duration = Mathf.Max(1,Mathf.Round((endTime-Time.time)/Time.fixedDeltaTime));
		return ((duration-1)*curPos + endPos)/duration;
	}

	/// <summary>
	/// Keeps the sprite from jumping when leaving a kinematic clip. It remembers the current sprite
	/// center, switches animation and forces the first frame at once. It then moves the transform
	/// by the local difference plus the end phase offsets; when turning around, the offsets are
	/// subtracted and the x scale is flipped. If no frame info exists even after forcing, nothing
	/// else happens and the body stays kinematic.
	/// </summary>
	public void _warpIntoNonKinematic(Animation animation, KinematicEndPhase ef) {
		Vector3 oldSpriteWorldPosition = _spritePosition ();
		playNextAnimation(animation, ef.turnAround);
		exSpriteAnimClip.FrameInfo info = animations.GetCurFrameInfo();
		if(info==null) {
			forceNonExclusiveAnimation(animation, ef.turnAround);
			info = animations.GetCurFrameInfo();
		}
		if(info!=null) {
			sprite.SetSprite(info.atlas, info.index);
			sprite.Commit();
			Vector2 newSpriteWorldPosition = _spritePosition(info.atlas.elements[info.index]);
			Vector3 positionalDifference = new Vector3(oldSpriteWorldPosition.x-newSpriteWorldPosition.x, oldSpriteWorldPosition.y-newSpriteWorldPosition.y, 0);
			if(ef.turnAround) {
				localTransform.position = localTransform.TransformPoint(positionalDifference - new Vector3(ef.hOffset,ef.vOffset));
				float flippedScaleX = -localTransform.localScale.x;
				localTransform.localScale = new Vector3(flippedScaleX,localTransform.localScale.y,localTransform.localScale.z);
			} else {
				localTransform.position = localTransform.TransformPoint(positionalDifference + new Vector3(ef.hOffset, ef.vOffset));
			}
			_resetColliderPosition();
			_resetZapPosition();
			_stopKinematicMode(ef);
		}
	}

	/// <summary>
	/// Blinking is disabled for the climb. The camera target eases over the clip's length toward
	/// the offset between the climb's last frame and idle's first frame. When the clip ends, the
	/// player warps into idle as grounded with no speed.
	/// </summary>
	public void _climb() {
		canBlink = false;
		SoundConfig.play(audioSources.GetIdle(),localSoundConfig.climbLedge, SoundPriority.PlayerPriority, sceneSounds);
		string climbName = Animations.ledgegrab_climb.name;
		Vector3 TrackingEndPos = _animationEndPos (climbName, Animations.idle.name);
		exSpriteAnimState climbAnimState = animations.GetAnimation (climbName);

		animationTracker = new AnimationTracker { endPos = TrackingEndPos, endTime = Time.time + climbAnimState.length};
		ledgeHanging = false;
		ledgeHangingAny = false;
		frameInterpolation = new FrameInterpolation(climbAnimState, Time.fixedDeltaTime, sprite.scale, sprite.offset);
		
		playExclusiveAnimationAndThen(Animations.ledgegrab_climb, delegate {
			trackingPosition = Vector2.zero;
			animationTracker = null;
			_warpIntoNonKinematic(Animations.idle, new KinematicEndPhase{grounded=true, speed=new Vector3(0,0,0), turnAround=false});
			frameInterpolation = null;
		});
	}

	[System.Serializable]
	public class AnimationTracker {
		protected Vector3 _endPos;
		protected float _endTime;
		public Vector3 endPos {get{return _endPos;} set{_endPos=value;}}
		public float endTime {get {return _endTime;} set {_endTime=value;}}
	}
	Vector3 trackingPosition = Vector3.zero;
	AnimationTracker animationTracker;

	/// <summary>
	/// The camera target is shifted 6 units up or down while a camera button is held; holding both
	/// cancels out.
	/// </summary>
	public Vector3 CameraTrackingPosition() {
		Vector3 tp = trackingPosition;
		if(buttons.cameraUp) tp += 6*Vector3.up;
		if(buttons.cameraDown) tp += 6*Vector3.down;
		return localTransform.TransformPoint(tp);
	}
	public Vector3 MicTrackingPosition() {
		return localTransform.TransformPoint(trackingPosition);
	}



	/// <summary>
	/// When the player object goes away, an active current checkpoint gets NewTarget.
	/// </summary>
	public void OnDestroy() { if (checkpoint && checkpoint.gameObject.activeSelf) checkpoint.NewTarget(); }
	public void PrepareToBeEaten() { canBlink = false; }
	public bool IsDying() { return dying; }
	public bool Die(CauseOfDeath cod) { return Die(cod, false); }
	/// <summary>
	/// Refused during a blink or with ignoreKillZones unless forced; returns whether death
	/// happened. A kill zone death sets drag 1000, which nearly pins the body. Being eaten destroys
	/// the object at once, and other causes play a Nowhere-space clip first, which blocks every
	/// later animation.
	/// </summary>
	public bool Die(CauseOfDeath cod, bool force) {
		if (force || !blinking && !ignoreKillZones) {
			canBlink = false;
			dying = true;
			localbody.isKinematic = false;
			_resetColliderPosition();
			grabHand.gameObject.SetActive(false);
			localTransform.parent = null;
			gravity.y = gravityForce;
			localbody.drag = cod==CauseOfDeath.KillZone ? 1000 : 0;
			if(cod==CauseOfDeath.Eaten) Destroy(this.gameObject);
			else {
				Player.Animation a;
				if(cod==CauseOfDeath.KillZone || cod==CauseOfDeath.OrbBeam) a = Animations.death_killzone;
				else a = Animations.death_hit;
				playExclusiveAnimationAndThen(a, delegate {
					Destroy(this.gameObject);
				});
			}
			CameraController.Death();
			AmbienceController.FadeOutAll();
			return true;
		}
		else return false;
	}

	/// <summary>
	/// Checkpoints touched during a blink are not saved here; ResolveQuantumCheckpoints handles
	/// them afterwards.
	/// </summary>
	public void OnEnterCheckpoint(Checkpoint cp, string scene, int index) { if(!blinking) { SavedGame.SaveCheckpoint(scene,index); checkpoint = cp; } }

	public void OnBlinkButton() {
		// Allowed off walls and ledges, or while leaning out from one, and never while shooting.
		// Leaning out reverses the direction, since the player is turned toward the wall.
		if (canBlink && haveBlink && !shooting && ( ! wallClimbing && ! ledgeHangingAny || ( wallClimbing && wallHangingOut || ledgeHangingAny && ledgeHangingOut ) ) ) {
			if(!(Time.time-lastBlinkTime>blinkCooldownSeconds)) return;
			float direction = 1f;
			if (wallHangingOut || ledgeHangingOut) direction = -1f;
			lastBlinkTime = Time.time;
			float maxDistance = 6f;
			float[] dirs = {0.8f,0.534f,0.267f,-0.267f,-0.534f,-0.8f};
			// Rays stop at layers 0 and 12, and blink targets are searched on layer 11.
			int layerMask = 1 << 0 | 1 << 12;
			if (! ledgeHangingOut) {
				int targetMask = 1 << 11;
				// Target pass: targets within 6 units and 2 vertically on the facing side are
				// kept, and the nearest in front wins (the largest x when facing left, the
				// smallest when facing right). The player blinks straight onto it.
				Collider[] colliders = Physics.OverlapSphere(localTransform.position, maxDistance, targetMask);
				List<BlinkTarget> targets = new List<BlinkTarget>();
				foreach(Collider c in colliders) {
					BlinkTarget t = c.GetComponent<BlinkTarget>();
					if (t) targets.Add(t);
				}
				if (targets.Count > 0) {
					foreach (BlinkTarget t in targets.ToArray()) {
						if (Mathf.Abs(t.transform.position.y-localTransform.position.y) > 2) targets.Remove(t);
						else if (localTransform.localScale.x < 0) {
							if (t.transform.position.x > localTransform.position.x) targets.Remove(t);
						} else if (localTransform.localScale.x > 0) {
							if (t.transform.position.x < localTransform.position.x) targets.Remove(t);
						}
					}
					if (targets.Count > 0) {
						BlinkTarget tBest = targets[0];
						if (localTransform.localScale.x < 0) {
							foreach (BlinkTarget t in targets) {
								if (t.transform.position.x > tBest.transform.position.x) tBest = t;
							}
						} else {
							foreach (BlinkTarget t in targets) {
								if (t.transform.position.x < tBest.transform.position.x) tBest = t;
							}
						}
						StartCoroutine(Blink(tBest.transform.position, direction));
						wallResting = false;
						wallHangingOut = false;
						ledgeHangingOut = false;
						return;
					}
				}
			}
			// Six horizontal rays at heights from 0.8 to -0.8; the nearest hit shortens the blink,
			// which then stops 0.276 short of it. For example, a hit at 4 gives a target 3.724
			// ahead.
			for (int i = 0; i < dirs.Length; ++i) {
				RaycastHit raycastOut = new RaycastHit();
				if (Physics.Raycast(localTransform.TransformPoint(new Vector3(0,dirs[i])), new Vector3(direction*localTransform.localScale.x,0), out raycastOut, maxDistance, layerMask)) maxDistance = Mathf.Min(maxDistance, raycastOut.distance);
				Debug.DrawRay (localTransform.TransformPoint(new Vector3(0,dirs[i])), new Vector3(direction*maxDistance*localTransform.localScale.x,0), Color.green, 3);
			}

			Vector3 targetPosition = localTransform.TransformPoint(new Vector3(direction*(maxDistance-0.276f),0));
			// From a ledge lean-out, the player warps out of kinematic mode turned around, with
			// the blink distance as horizontal offset, and only the flash plays.
			if (ledgeHangingOut) {
				StartCoroutine(HideAndBlinkFlash(targetPosition, direction));
				_warpIntoNonKinematic(Animations.air_down, new KinematicEndPhase{grounded=false, speed=new Vector3(0,0,0), turnAround=true, hOffset=maxDistance-0.276f});
			} else StartCoroutine(Blink(targetPosition, direction));
			wallResting = false;
			wallHangingOut = false;
			ledgeHangingOut = false;
		}
	}

	/// <summary>
	/// The sprite is hidden, the body frozen with infinite drag and zero velocity, and the collider
	/// turned into a trigger stretched over the path so OnTriggerEnter collects what was crossed.
	/// The transform then jumps to pos. After one physics step, the collider, drag and velocity are
	/// restored. Once the flash clip has ended, the sprite returns and the collected kill zones and
	/// checkpoints are applied.
	/// </summary>
	public IEnumerator Blink(Vector3 pos, float targetPosFactor) {
		float blinkStartTime = Time.time;
		grabHand.gameObject.SetActive(false);
		this.sprite.enabled = false;
		box.isTrigger = true;
		Vector3 oldVelocity = this.localbody.velocity;
		float oldDrag = localbody.drag;
		localbody.drag = float.PositiveInfinity;
		localbody.velocity = Vector3.zero;
		float flash_time = BlinkFlash(pos, targetPosFactor);
		if (wallHangingOut) playNextAnimation(Animations.air_down);
		Vector3 oldColliderCenter = box.center;
		Vector3 oldColliderSize = box.size;
		box.center = (pos-localTransform.position)/2*-localTransform.localScale.x;
		box.size = new Vector3(pos.x-localTransform.position.x,oldColliderSize.y/2,oldColliderSize.z);
		_buildVertsFromBox();
		localTransform.position = pos;
		Vector3 b = localTransform.localScale;
		// A targetPosFactor of -1 turns the player around on arrival.
		b.x = localTransform.localScale.x*targetPosFactor;
		localTransform.localScale = b;
		blinking = true;
		SoundConfig.play(audioSources.GetIdle(),localSoundConfig.blink,SoundPriority.PlayerPriority, sceneSounds);
		yield return new WaitForFixedUpdate();
		contactAwareBody.CleanGroundGraces();
		blinking = false;
		box.isTrigger = false;
		localbody.drag = oldDrag;
		localbody.velocity = oldVelocity;
		box.size = oldColliderSize;
		box.center = oldColliderCenter;
		_buildVertsFromBox();
		float remainingTime = blinkStartTime + flash_time - Time.time;
		if (remainingTime > 0) yield return new WaitForSeconds(remainingTime);
		this.sprite.enabled = true;
		grabHand.gameObject.SetActive(true);
		ResolveQuantumKillzones();
		ResolveQuantumCheckpoints();
	}

	public IEnumerator HideAndBlinkFlash(Vector3 pos, float targetPosFactor) {
		this.sprite.enabled = false;
		float flash_time = BlinkFlash(pos, targetPosFactor);
		yield return new WaitForSeconds(flash_time);
		this.sprite.enabled = true;
	}

	/// <summary>
	/// One flash instance stays unparented at the start point playing blink_out, and one rides on
	/// the player playing blink_in. The blink_in clip length is returned as the flash duration.
	/// </summary>
	public float BlinkFlash(Vector3 pos, float targetPosFactor) {
		GameObject temp = Instantiate(blink) as GameObject;
		Transform t1 = temp.transform;
		t1.parent = null;
		t1.position = localTransform.position;
		Vector3 b = t1.localScale;
		b.x = localTransform.localScale.x*targetPosFactor;
		t1.localScale = b;
		exSpriteAnimation ani1 = temp.GetComponent<exSpriteAnimation>();
		ani1.Play("blink_out");
		GameObject temp2 = Instantiate(blink) as GameObject;
		Transform t2 = temp2.transform;
		t2.parent = localTransform;
		t2.localScale = Vector3.one;
		t2.localPosition = Vector3.zero;
		exSpriteAnimation ani2 = temp2.GetComponent<exSpriteAnimation>();
		ani2.Play("blink_in");
		return ani2.GetAnimation("blink_in").length;
	}

	/// <summary>
	/// Each kill zone crossed during the blink gets OnPlayerEnter now.
	/// </summary>
	public void ResolveQuantumKillzones() {
		foreach(KillZone k in quantumKillZones) k.OnPlayerEnter(this);
		quantumKillZones.Clear();
	}

	/// <summary>
	/// Only the crossed checkpoint nearest to the arrival point is entered.
	/// </summary>
	public void ResolveQuantumCheckpoints() {
		float sqrDist = Mathf.Infinity;
		Checkpoint check = null;
		Vector3 pos = localTransform.position;
		foreach(Checkpoint cp in quantumCheckpoints) {
			float cpSqrdist = (cp.transform.position-pos).sqrMagnitude;
			if (cpSqrdist < sqrDist) { check = cp; sqrDist = cpSqrdist; }
		}
		if(check) check.OnPlayerForceEnter(this);
		quantumCheckpoints.Clear();
	}

	public void OnTriggerEnter(Collider collider) {
		// Triggers matter here only during a blink's single stretched-collider step.
		if(blinking) {
			KillZone k = collider.GetComponent<KillZone>();
			if (k)  {
				if(k.KillsPlayer()) quantumKillZones.Add(k);
			}
			Checkpoint cp = collider.GetComponent<Checkpoint>();
			if(cp) quantumCheckpoints.Add(cp);
		}
	}

	public void OnSuitChargeButtonDown(Charge c) {
		// Ignored while a forced charge runs.
		if(haveSuit && forcedCharge == 0) {
			rimFader.FadeIn();
			SetVoluntaryCharge(c);
		}
	}

	public void OnSuitChargeButtonUp(Charge c) {
		if(haveSuit && activeSuit) {
			// Releasing one suit button while the other is still held switches to the held charge.
			// For example, releasing negative with positive held sets Positive; otherwise the rim
			// fades out.
			if(buttons.suitPositive && c==Charge.Negative || buttons.suitNegative && c==Charge.Positive) {
				if(buttons.suitNegative) SetVoluntaryCharge(Charge.Negative); else SetVoluntaryCharge(Charge.Positive); 
			} else rimFader.FadeOut();
		}
	}

	/// <summary>
	/// With the suit toggled on, the button sets the voluntary charge. Off walls and ledges, it
	/// retargets a running shot. Without the suit, and with a dynamic body, a grounded staff owner
	/// starts shooting; otherwise the glove hands take the charge and the punch direction follows
	/// up or down input.
	/// </summary>
	public void OnChargeButtonDown(Charge c) {
		if(buttons.suitToggledOn && forcedCharge == 0) SetVoluntaryCharge(c);
		if(! wallClimbing && ! ledgeHangingAny) {
			if(shooting) SetShootCharge (c);
			if(! buttons.suitToggledOn && ! localbody.isKinematic) {
				if(haveStaff && _grounded()) beginShoot(c);
				else {
					if(haveGlove) handsCharge = c;
					if(buttons.moveUp) beginPunchUp();
					else if(buttons.moveDown) beginPunchDown();
					else beginPunchForward();
				}
			}
		}
	}

	public void OnChargeButtonUp(Charge c) {
		if(forcedCharge == 0 && buttons.suitToggledOn && activeSuit) {
			// Releasing one charge button while the other is held switches the suit charge, and a
			// running shot, to the held one. Releasing both ends the shot.
			if(buttons.positive && c==Charge.Negative || buttons.negative && c==Charge.Positive) {
				if(buttons.negative) SetVoluntaryCharge(Charge.Negative); else SetVoluntaryCharge(Charge.Positive); 
			}
		}
		if (forcedCharge == 0 && !wallClimbing && !ledgeHangingAny && shooting) {
			if (buttons.positive && c == Charge.Negative || buttons.negative && c == Charge.Positive) {
				if (buttons.negative) 
					SetShootCharge (Charge.Negative);
				else
					SetShootCharge (Charge.Positive);
			}
		}
		if (!buttons.positive && !buttons.negative)
			endShoot ();
	}

	public void OnSuitButton() {
		if(haveSuit) {
			// Turning the suit on restarts the charge from whatever buttons are already held,
			// unless a forced charge runs.
			buttons.suitToggledOn = !buttons.suitToggledOn;
			if(buttons.suitToggledOn && forcedCharge == 0) RestartVoluntaryCharge();
			if(buttons.suitToggledOn) {
				SoundConfig.play(audioSources.GetIdle(),localSoundConfig.suitOn, SoundPriority.PlayerPriority, sceneSounds);
				rimFader.FadeIn();
			} else {
				SoundConfig.play(audioSources.GetIdle(),localSoundConfig.suitOff, SoundPriority.PlayerPriority, sceneSounds);
				rimFader.FadeOut();
			}
		}
	}

	public void OnSuitCancel() {
		if(haveSuit && buttons.suitToggledOn) {
			buttons.suitToggledOn = false;
			rimFader.FadeOut();
		}
	}

	/// <summary>
	/// True once staleFrames exceeds 30.
	/// </summary>
	public bool stale() { return staleFrames > 30; }

	/// <summary>
	/// The grab hand is disabled for half a second while the player drops into air_down.
	/// </summary>
	public void letGoOfLedge() {
		ledgeHanging = false;
		ledgeHangingAny = false;
		StartCoroutine(_whileLedgeHanging());
		_warpIntoNonKinematic(Animations.air_down, new KinematicEndPhase{grounded=false, speed=new Vector3(0,0,0), turnAround=false});
	}

	public IEnumerator _whileLedgeHanging() {
		grabHand.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		grabHand.gameObject.SetActive(true);
	}

	public bool IsLedgeHanging() { return ledgeHangingAny; }

	/// <summary>
	/// Only gravityForce changes. gravity.y takes the new value the next time it is reset from
	/// gravityForce, which happens on the next non-climbing physics step.
	/// </summary>
	public void MakeWeightless() { gravityForce = 0; }

	public void PauseLoopingSounds() {
		if(wooshAudioSource!=null && !wooshAudioSource.spent) wooshAudioSource.audioSource.Pause();
		chargeSoundEmitter.PauseLoopingSounds();
	}

	public void UnPauseLoopingSounds() {
		if(wooshAudioSource!=null && !wooshAudioSource.spent) wooshAudioSource.audioSource.Play();
		chargeSoundEmitter.UnPauseLoopingSounds();
	}

	public void FixedUpdate() {
		// Published first, so other code sees this step's starting position.
		position = localTransform.position;
		
		// Skipped while dying, so the drag set by Die stays. Example: maxSpeed 1 and speed 4 give
		// drag 3.
		if (! dying) {
			if (localbody.velocity.sqrMagnitude <= maxSpeed*maxSpeed) {
				localbody.drag = currentDrag = 0;
			} else {
				localbody.drag = currentDrag = Mathf.Max(0, localbody.velocity.magnitude - maxSpeed);
			}
		}

		Rect sprite_rect = sprite.boundingRect;
		bool turnedLeft = _turnedLeft ();
		
		// The woosh starts above wooshSoundSpeed, and its volume follows the curve by speed.
		// Stopping marks the source spent so a fresh pooled source is fetched next time.
		bool shouldPlayWooshSound = localbody.velocity.sqrMagnitude > System.Math.Pow(wooshSoundSpeed,2) && !wooshSoundsMuted;
		if(playingWooshSound) {
			if(shouldPlayWooshSound) wooshAudioSource.audioSource.volume = wooshCurveCurrent.Evaluate(localbody.velocity.magnitude);
			else {
				wooshAudioSource.audioSource.Stop();
				wooshAudioSource.spent = true;
				playingWooshSound = false;
			}
		} else {
			if(shouldPlayWooshSound) {
				if(wooshAudioSource==null || wooshAudioSource.spent || wooshAudioSource.destroyed) wooshAudioSource = audioSources.GetManagedIdle();
				if(!wooshAudioSource.audioSource.isPlaying) {
					wooshAudioSource.audioSource.timeSamples=0;
					AudioSource s = wooshAudioSource.audioSource; s.loop=true;
					SoundConfig.play(s,localSoundConfig.woosh,SoundPriority.PlayerPriority, sceneSounds);
				}
				playingWooshSound = true;
				wooshAudioSource.audioSource.volume = wooshCurveCurrent.Evaluate(localbody.velocity.magnitude);
			}
		}

		// Kinematic branch. The collider and zap follow the interpolated frame or the sprite rect,
		// and the camera target eases toward the tracker's end position.
		if (localbody.isKinematic) {
			liftOff = false;
			wallResting = false;
			if (frameInterpolation!=null && frameInterpolation.MoveNext()) {
				Vector2 framePosition = frameInterpolation.GetPosition();
				Vector2 size = frameInterpolation.GetSize();
				_customCollider(framePosition,size);
				_customZap(framePosition);
			} else {
				_customCollider(sprite_rect);
				_customZap(sprite_rect);
			}
			if (animationTracker != null) trackingPosition = _moveTowards(trackingPosition, animationTracker.endPos, animationTracker.endTime);
			//Display Ledge
			if (ledgeHanging) {
				ledgeOutTweenLaunching = false;
				// While hanging: up, jump or pressing toward the wall climbs; pressing away leans
				// out through a tween; down lets go.
				if (buttons.moveUp || buttons.jump || ( buttons.moveLeft && turnedLeft == true || buttons.moveRight && !turnedLeft)) _climb();
				else if (buttons.moveLeft && !turnedLeft || buttons.moveRight && turnedLeft == true) {
					ledgeHanging = false;
					frameInterpolation = new FrameInterpolation(animations.GetAnimation(Animations.ledgegrab_out_tween.name), Time.fixedDeltaTime, sprite.scale, sprite.offset);
					ledgeHangingOutTween = true;
					playExclusiveAnimationAndThen(Animations.ledgegrab_out_tween, delegate {
						playExclusiveAnimation(Animations.ledgegrab_out_idle);
						frameInterpolation = null;
						ledgeHangingOut = true;
						ledgeHangingOutTween = false;
					});
				} else if (buttons.moveDown) letGoOfLedge();
			} else if (ledgeLanding) {
				// During the ledge landing, only the intent to climb is stored, and
				// ledgeLandRecover acts on it.
				if (buttons.moveUp || buttons.jump) ledgeLandClimbing = true;
			}
			//Display Ledge Out
			else if (ledgeHangingOut) {
				// While leaning out from a ledge, jump (or a jump buffered during the tween) plays
				// the out-launch and then warps into air_up, turned around, with speed (5,2)
				// scaled by facing. Releasing the away direction leans back in, and down drops off
				// turned around.
				if (buttons.moveUp || buttons.jump || ledgeOutTweenLaunching) {
					SoundConfig.play(audioSources.GetIdle(),localSoundConfig.jumpLedge, SoundPriority.PlayerPriority, sceneSounds);
					liftOffPosition = localTransform.position;
					string animationName = Animations.ledgegrab_out_launch.name;
					string nextAnimationName = Animations.air_up.flippedName;
					exSpriteAnimState animationState = animations.GetAnimation(animationName);
					
					Vector3 endPos = _animationEndPos(animationName, nextAnimationName);
					animationTracker = new AnimationTracker { endPos = endPos , endTime = Time.time + animationState.length };
					ledgeHangingOut = false;
					frameInterpolation = new FrameInterpolation(animationState, Time.fixedDeltaTime, sprite.scale, sprite.offset);
					playExclusiveAnimationAndThen(Animations.ledgegrab_out_launch, delegate {
						ledgeHangingAny = false;
						_warpIntoNonKinematic(Animations.air_up, new KinematicEndPhase{grounded=false, speed=new Vector3(5,2,0), turnAround=true, hOffset=0.15f});
						trackingPosition = Vector2.zero;
						animationTracker = null;
						frameInterpolation = null;
					});
				} else {
					if ((! buttons.moveLeft || turnedLeft == true) && (! buttons.moveRight || turnedLeft == false)) {
						ledgeHangingOut = false;
						frameInterpolation = new FrameInterpolation(animations.GetAnimation(Animations.ledgegrab_in_tween.name), Time.fixedDeltaTime, sprite.scale, sprite.offset);
						playExclusiveAnimationAndThen(Animations.ledgegrab_in_tween, delegate {
							playExclusiveAnimation(Animations.ledgegrab_idle);
							frameInterpolation = null;
							ledgeHanging = true;
						});
					} else if (buttons.moveDown) {
						ledgeHangingOut = false;
						ledgeHangingAny = false;
						_warpIntoNonKinematic(Animations.air_down, new KinematicEndPhase{grounded=false, speed=new Vector3(0,0,0), turnAround=true});
					}
				}
			}
			//while ledgeOutTween, if getting jump press again, launching = true
			if (ledgeHangingOutTween) { if (buttons.jumpFixedOnce) ledgeOutTweenLaunching = true; }
		} else {
			// Dynamic branch: contact data for the current facing drives everything below.
			SurroundingsData surrounds = contactAwareBody.GetSurroundingsData(turnedLeft);
			ContactData ground = surrounds.ground;
			ContactData ceiling = surrounds.ceiling;
			long direction = surrounds.frontDirection;
			
			// Direction Points
			byWall = contactAwareBody.CanPush(direction);
			
			byClimbableWall = contactAwareBody.CanClimb(direction);
			// Climbing needs a climbable wall ahead, no ground contact and a living player.
			bool doClimb = wallClimbing = contactAwareBody.CanClimb(direction) && !ground.contact && ! dying;
			bool doClimbUp = contactAwareBody.CanClimbUp(direction) && ! dying;
			
			wallClimbing = doClimb;
			// Leaving watch input releases any fixed camera.
			if(!buttons.watching) {
				watching = false;
				if (CameraController.controller) CameraController.controller.Release();
			}
			
			// Update wall climbing values (gravity and such)
			if(! dying) {
				// While climbing, gravity is off and the heavy climb drag holds the player on the
				// wall.
				if (doClimb) {
					gravity.y = 0;
					localbody.drag = climbDrag;
					buttons.ResetCameraLook();
				} else {
					gravity.y = gravityForce;
					localbody.drag = currentDrag;
				}
			}
			
			// Wall launching requirements
			if (wallHangingOutTween && doClimb != false && buttons.jumpFixedOnce && !wallLaunching) wallOutTweenLaunching = true;
			else if (wallResting && !wallHangingTween && !wallHangingOut) wallOutTweenLaunching = false;
			
			// Reset jump hold
			if ((! buttons.jump && holdingJumpButtonAfterJump) || ground.contact && !launching || (ceiling.contact || Time.time - jumpTimer > .3)) {
				holdingJumpButtonAfterJump = false;
			}
			
			// During the first 0.2 s, releasing jump adds -25 of downward acceleration each step,
			// which shortens the jump.
			if (Time.time-jumpTimer>=.2 || holdingJumpButtonAfterJump) {
				// Constant height jump.
			}
			else rigidbody.AddForce(new Vector3(0,-25,0),ForceMode.Acceleration);
			
			// Ground jump requirements
			if (! doClimb && buttons.shortJump != 0 && ! launching) {
				if (ground.contact || contactAwareBody.RecentGraceGround()) {
					if(shootingPhase == ShootPhase.None) {
						holdingJumpButtonAfterJump = true;
						jumpTimer = Time.time;
						launching = true;
						launchingFrom = ground.rigidbody;
						if(launchingFrom && launchingFrom.GetComponent<Ironlouse>()) superJump = true;
						else superJump = false;
						playExclusiveAnimation(Animations.air_launch);
						StartCoroutine(launchReset());
					}
				}
			}
			
			// Wall launch setup
			if(doClimb) {
				// A wall launch fires on jump or on a buffered jump while leaning out. From the
				// lean-out it uses the out-launch and turns around. Otherwise climb_launch plays
				// and air_up restarts from frame 0 without a warp.
				if((buttons.jumpFixedOnce || wallOutTweenLaunching && wallHangingOut) && ! wallLaunching && ! wallHangingTween) {
					bool turnAfterward;
					Animation launchAnimation;
					if(wallHangingOut) {
						wallHangingOut = false;
						turnAfterward = true;
						launchAnimation = Animations.climb_out_launch;
						SoundConfig.play(audioSources.GetIdle(),localSoundConfig.jumpWall, SoundPriority.PlayerPriority, sceneSounds);
					} else {
						turnAfterward = false;
						launchAnimation = Animations.climb_launch;
					}
					wallLaunching = true;
					wallOutTweenLaunching = false;
					Vector3 endPos = _animationEndPos(launchAnimation.name, Animations.air_up.flippedName);
					animationTracker = new AnimationTracker { endPos = endPos , endTime = Time.time + animations.GetAnimation(launchAnimation.name).length };
					frameInterpolation = new FrameInterpolation(animations.GetAnimation(launchAnimation.name), Time.fixedDeltaTime, sprite.scale, sprite.offset);
					playExclusiveAnimationAndThen(launchAnimation, delegate {
						if(turnAfterward) {
							gravity.y = gravityForce;
							localbody.drag = currentDrag;
						}
						wallLaunching = false;
						wallResting = false;
						liftOffPosition = localTransform.position;
						if(turnAfterward) _warpIntoNonKinematic(Animations.air_up, new KinematicEndPhase{grounded=false, speed=new Vector3(5,2,0), turnAround=turnAfterward, hOffset=0.15f});
						else {
							playNextAnimation(Animations.air_up);
							animations.Play(Animations.air_up.name,0);
							if(haveSuit) rim.Play(Animations.air_up.name,0);
							dirtyAnimation = false;
						}
						animationTracker = null;
						frameInterpolation = null;
					});
				}
			}
			
			// Adds the end phase speed, scaled by facing, plus any parent's velocity. mass/dt
			// times the speed becomes an impulse of mass times the speed, so velocity changes by
			// exactly that speed. For example, (5,2) facing left adds (-5,2).
			if(kinematicEndPhase!=null) {
				Vector3 diffSpeed;
				if(localTransform.parent && localTransform.parent.rigidbody) diffSpeed = Vector3.Scale(localTransform.localScale, kinematicEndPhase.speed) + localTransform.parent.rigidbody.velocity;
				else diffSpeed = Vector3.Scale(localTransform.localScale, kinematicEndPhase.speed);
				Vector3 force = localbody.mass/Time.fixedDeltaTime * (diffSpeed);
				NewAddForce(force);
			}
			
			// While airborne beyond 0.1 of the lift-off height, rising plays air_up and moves the
			// reference along, and falling plays air_down.
			if (ground.contact || ceiling.contact || doClimb || launching || wallLaunching) liftOff = false;
			else if(!liftOff) {
				liftOffPosition = localTransform.position;
				liftOff = true;
			} else if(Mathf.Abs(localTransform.position.y-liftOffPosition.y) > 0.1f) {
				if(0.01f < localbody.velocity.y) {
					liftOffPosition = localTransform.position;
					playNextAnimation(Animations.air_up);
				}
				if(localbody.velocity.y < -0.01f) playNextAnimation(Animations.air_down);
			}
			
			bool moveInput = buttons.moveLeft || buttons.moveRight;
			if(!moveInput) shootingCancelsRun = false;
			// Move input ends a shot unless it is the same held direction as when grounded
			// shooting began.
			if(moveInput && !(ground.contact && shooting && shootingCancelsRun) && !dying) {
				endShoot();
				ledgeHangingAny = false;
				ledgeHanging = false;
				
				float realSpeed;
				// Speed relative to a moving ground or ceiling, so running on a moving body
				// targets speed relative to that body.
				if (ground.contact) realSpeed = localbody.mass * (localbody.velocity.x - ground.speed.x);
				else if (ceiling.contact) realSpeed = localbody.mass * (localbody.velocity.x - ceiling.speed.x);
				else realSpeed = localbody.mass * localbody.velocity.x;
				if (ground.contact) {
					if (byWall) {
						if (Mathf.Abs(localbody.velocity.x - ground.speed.x) < 1f && pushingVotes < 10) ++pushingVotes;
					} else pushingVotes = 0;
					if(carryingCrown) playNextAnimation(Animations.walk_crown);
					else if (pushingVotes == 10) playNextAnimation(Animations.push);
					else playNextAnimation(Animations.run);
				} else {
					pushingVotes = 0;
					if (ceiling.contact && ! punching)
						playNextAnimation(Animations.hang_walk);
				}
				
				// Turning sets the x scale to plus or minus fullScale.x. The current body, rim and
				// glove clips are replayed under their new names at the same time, so the motion
				// continues mirrored.
				if(!doClimb && !wallLaunching) {
					bool turnedOrNot = false;
					if(buttons.moveLeft) {
						if (localTransform.localScale.x != -fullScale.x) {
							localTransform.localScale=new Vector3(-fullScale.x, localTransform.localScale.y, localTransform.localScale.z);
							turnedOrNot = true;
						}
					} else if (buttons.moveRight) if (localTransform.localScale.x != fullScale.x) {
							localTransform.localScale=new Vector3(fullScale.x, localTransform.localScale.y, localTransform.localScale.z);
							turnedOrNot = true;
						}
					if (turnedOrNot) {
						string animationName = currentAnimation.name;
						exSpriteAnimState animName = animations.GetCurrentAnimation();
						if(animName!=null) {
							animations.Play(animationName, animName.time);
							if(haveSuit) rim.Play(animationName, animName.time);
						}
						dirtyAnimation = false;
						if(currentGloveAnimation!=null) {
							animationName = currentGloveAnimation.name;
							animName = glove.GetCurrentAnimation();
							if(animName!=null) glove.Play(animationName, animName.time);
						}
					}
					// Target momentum minus the current one, over dt, clamped to maxForce. With
					// mass 1, dt 0.02 and vx 0, running gives -300, clamped to -45, which is an
					// impulse of -0.9. When moving left much faster than the target, the force
					// comes out at or above maxForce, and friction via TryToStop replaces the
					// push.
					if(buttons.moveLeft) {
						float theoreticalSpeed;
						float maxForce;
						if(carryingCrown) {
							theoreticalSpeed = (-maxWalkCrownMomentum - realSpeed) / Time.fixedDeltaTime;
							maxForce = maxWalkCrownForce;
						} else if (pushingVotes == 10) {
							theoreticalSpeed = (-maxPushMomentum - realSpeed) / Time.fixedDeltaTime;
							maxForce = maxPushForce;
						} else {
							theoreticalSpeed = (-maxRunMomentum - realSpeed) / Time.fixedDeltaTime;
							maxForce = maxRunForce;
						}
						float force = Mathf.Max(-maxForce, theoreticalSpeed);
						if (force < maxForce) {
							Vector2 rForce = new Vector2(force,0);
							NewAddForce(rForce);
						} else if (ground.contact) TryToStop(ground.speed,ground.friction,false);
						else if (ceiling.contact) TryToStop(ceiling.speed,ceiling.friction,false);
					}
					
					// Mirror of the left case.
					if(buttons.moveRight) {
						float theoreticalSpeed;
						float maxForce;
						if(carryingCrown) {
							theoreticalSpeed = (maxWalkCrownMomentum - realSpeed) / Time.fixedDeltaTime;
							maxForce = maxWalkCrownForce;
						} else if (pushingVotes == 10) {
							theoreticalSpeed = (maxPushMomentum - realSpeed) / Time.fixedDeltaTime;
							maxForce = maxPushForce;
						} else {
							theoreticalSpeed = (maxRunMomentum - realSpeed) / Time.fixedDeltaTime;
							maxForce = maxRunForce;
						}
						float force = Mathf.Min(maxForce, theoreticalSpeed);
						if (force > -maxForce) {
							Vector2 rForce = new Vector2(force,0);
							NewAddForce(rForce);
						} else if (ground.contact) TryToStop(ground.speed,ground.friction,false);
						else if (ceiling.contact) TryToStop(ceiling.speed,ceiling.friction,false);
					}
				}
			} else {
					// With no move input on the ground, the player brakes. A still player may
					// shoot, look up or down (with one tween each), watch, or idle. A player still
					// sliding plays stop unless carrying the crown.
					if(ground.contact) {
						pushingVotes = 0;
						bool didStop = TryToStop(ground.speed,ground.friction,false);
						if(shootingPhase != ShootPhase.None) standAndShoot();
						else if (didStop || ground.antiStop) {
							if (buttons.moveUp && !buttons.moveDown) {
								buttons.AllowCameraMod();
								if(lookingUp) playNextAnimation(Animations.idle_look_up);
								else {
									lookingUp = true;
									lookingDown = false;
									playExclusiveAnimation(Animations.idle_look_up_tween);
								}
							} else if (!buttons.moveUp && buttons.moveDown) {
								buttons.AllowCameraMod();
								if(lookingDown) playNextAnimation(Animations.idle_look_down);
								else {
									lookingDown = true;
									lookingUp = false;
									playExclusiveAnimation(Animations.idle_look_down_tween);
								}
							} else if(lookingUp) {
								lookingUp = false;
								playExclusiveAnimation(Animations.idle_look_not_up_tween);
							} else if(lookingDown) {
								lookingDown = false;
								playExclusiveAnimation(Animations.idle_look_not_down_tween);
							} else if (buttons.watching) {
								if(!watchingIgnorantly) {
									// Dirty on the first watching step only, so watch replays
									// once.
									dirtyAnimation = !watching;
									playNextAnimation(Animations.watch);
								}
								// The camera is fixed and the theater played only when watching
								// begins.
								if (!watching && CameraController.controller) {
									CameraController.controller.FixToPosition(watchZoneTarget,watchZoneDuration);
									if(theaterArea) theaterArea.Play();
								}
								watching = true;
							} else if (carryingCrown) playNextAnimation(Animations.idle_crown);
							else playNextAnimation(Animations.idle);
						} else if (!carryingCrown) playNextAnimation(Animations.stop);
					}
					else if (ceiling.contact && ! punching) {
						pushingVotes = 0;
						// On a ceiling, braking chooses between hang_idle and hang_stop.
						if (TryToStop(ceiling.speed,ceiling.friction,true)) playNextAnimation(Animations.hang_idle);
						else playNextAnimation(Animations.hang_stop);
					} else pushingVotes = 0;
			}
			
			// Wall climb
			if (byClimbableWall && ! wallLaunching) {
				float speed = localbody.mass*localbody.velocity.y;
				bool awayFromWall = buttons.moveLeft && !turnedLeft || buttons.moveRight && turnedLeft == true;
				if (wallHangingTween == false) {
					if ((buttons.moveUp && doClimbUp != false && ! climbUpForbidden || buttons.moveDown && doClimb != false) && !wallHangingOut) {
						if (wallResting) {
							wallResting = false;
							playExclusiveAnimation(Animations.climb_tween);
						}
						if (buttons.moveUp) {
							if(doClimbUp && !climbUpForbidden) {
								if (! ground.contact) playNextAnimation(Animations.climb_up);
								float theoreticalForce = (maxClimbMomentum-speed)/Time.fixedDeltaTime;
								float force = Mathf.Min(maxClimbForce,theoreticalForce);
								if(force>0) {
									Vector2 rForce = new Vector2(0,force);
									NewAddForce(rForce);
								}
							}
						}
						if (buttons.moveDown) {
							if(doClimb) {
								playNextAnimation(Animations.climb_down);
								float theoreticalForce = (-maxClimbMomentum-speed)/Time.fixedDeltaTime;
								float force = Mathf.Max(-maxClimbForce,theoreticalForce);
								if(force<0) {
									Vector2 rForce = new Vector2(0,force);
									NewAddForce(rForce);
								}
							}
						}
						exSpriteAnimState ani1 = animations.GetCurrentAnimation ();
						if (ani1!=null && (ani1.name.StartsWith ("climb_up") || ani1.name.StartsWith ("climb_down"))) {
							float newSpeed = climbAnimationSpeed * Mathf.Abs(speed) / maxClimbMomentum;
							ani1.speed = newSpeed;
							if (haveSuit) {
								exSpriteAnimState ani2 = rim.GetCurrentAnimation ();
								ani2.speed = newSpeed;
							}
						}
					} else if (doClimb) {
						// Pressing away from the wall leans out through a tween, and releasing it
						// leans back in.
						if (!wallHangingOut && awayFromWall) {
							wallHangingTween = true;
							wallHangingOutTween = true;
							playExclusiveAnimationAndThen(Animations.climb_out_tween, delegate {
								playNextAnimation(Animations.climb_out_idle);
								wallHangingTween = false;
								wallHangingOutTween = false;
								wallHangingOut = true;
							});
						} else if (wallHangingOut && !awayFromWall) {
							wallHangingOut = false;
							wallHangingTween = true;
							playExclusiveAnimationAndThen(Animations.climb_in_tween, delegate {
								playNextAnimation(Animations.climb_idle);
								wallHangingTween = false;
							});
						} else if (! wallHangingOut && ! wallResting) {
							// Drifting on the wall: the clip speed follows momentum. When it drops
							// below half while the clip ran faster than half, the player settles
							// into climb_idle through climb_tween.
							if (speed < 0) playNextAnimation(Animations.climb_down);
							else if (speed > 0) playNextAnimation(Animations.climb_up);
							exSpriteAnimState ani = animations.GetCurrentAnimation ();
							if (ani!=null && (ani.name.StartsWith ("climb_up") || ani.name.StartsWith ("climb_down"))) {
								float newSpeed = Mathf.Abs(speed) / maxClimbMomentum;
								if (ani.speed > 0.5f && newSpeed < 0.5f) {
									wallResting = true;
									playExclusiveAnimationAndThen(Animations.climb_tween, delegate {
										playNextAnimation(Animations.climb_idle);
									});
								} else {
									ani.speed = newSpeed;
									if (haveSuit) {
										exSpriteAnimState ani2 = rim.GetCurrentAnimation ();
										ani2.speed = newSpeed;
									}
								}
							}
						}
					}
				}
			}
			
			if (ground.contact) wallResting = false;
			
			// On a planet surface, gravity is rotated into the surface's frame, except during a
			// jump.
			bool planet = ground.contact && ground.rigidbody && ground.rigidbody.GetComponent<PlanetSurface>();
			if (planet && ! launching) NewAddForce(ground.rigidbody.transform.TransformDirection(gravity));
			else NewAddForce(gravity);
		}
	}

	/// <summary>
	/// Computes the force that cancels the velocity relative to the surface within one step. Under
	/// the stop speed that force is applied in full and true is returned; otherwise it is scaled by
	/// friction. Example: relative vx 2, mass 1, dt 0.02 and friction 0.1 give -100 scaled to -10,
	/// an impulse of -0.2, so vx becomes 1.8. Vertical braking is skipped while launching.
	/// </summary>
	public bool TryToStop(Vector3 speed, float friction, bool ignore_y) {
		Vector3 move = localbody.velocity-speed;
		if (ignore_y) move.y = 0;
		Vector3 realSpeed = localbody.mass*move;
		Vector3 theoreticalForce = -realSpeed/Time.fixedDeltaTime;
		float yForce = 0, actualYForce = 0, yMove = 0;
		if (!launching) {
			yMove = move.y;
			yForce = theoreticalForce.y;
			actualYForce = theoreticalForce.y*friction;
		}
		if (_stopSpeed(new Vector3(move.x,yMove))) {
			Vector2 rForce = new Vector2(theoreticalForce.x, yForce);
			NewAddForce(rForce);
			return true;
		} else {
			Vector2 rForce = new Vector2(theoreticalForce.x*friction, actualYForce);
			NewAddForce(rForce);
			return false;
		}
	}

	/// <summary>
	/// force times dt as an impulse acts like the force applied over one physics step. For example,
	/// 600 at 0.02 is an impulse of 12.
	/// </summary>
	public void NewAddForce(Vector3 force) { localbody.AddForce(force*Time.fixedDeltaTime,ForceMode.Impulse); }

	/// <summary>
	/// Clears launching after the launch clip, and half a second later on a super jump.
	/// </summary>
	public IEnumerator launchReset() { yield return new WaitForSeconds(animations.GetAnimation(Animations.air_launch.name).length); if(superJump) yield return new WaitForSeconds(0.5f); superJump = false; launching = false; }
}
