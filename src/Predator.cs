/*
 * Drives a physics-based 2D monster that roams, chases and attacks the player, grabs ledges, jumps
 * and dies. Navigator hints arrive through OnNewHint, which calls ApplyNewHint and then
 * ActOnPlayerPositionHint; these set the intent and the facing. Each FixedUpdate then reads the
 * intent and the ground contact, picks walking, attacking, charging, running or stopping, and
 * pushes the rigidbody with momentum-capped forces. Sprite clips go through playNextAnimation or
 * playExclusiveAnimationAndThen: a per-space counter keeps ordinary clips from replacing an
 * exclusive one, and follow-up callbacks run from coroutines timed by clip length. Ledge landing
 * and climbing make the body kinematic, reshape the collider frame by frame, and return to physics
 * through _warpIntoNonKinematic. Awake caches every component the other methods dereference, so it
 * must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Boo.Lang;
using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class Predator : MonoBehaviour, IVulnerable, IMonsterNavigatorListener, IPredator, IRainAware, IContactAware, ISceneSoundsHolder
{
	protected const float attackRecoveryTime = 2f;

	[NonSerialized]
	public Transform localTransform;
	protected PredatorSounds localSoundConfig;
	protected AudioSourcePool audioSources;
	protected SceneSounds sceneSounds;
	private Rigidbody localbody;
	private MonsterNavigationHint playerPositionHint;
	[NonSerialized]
	public Vector2[] verts;
	public float timeBetweenIdleSounds;
	public bool rotateInSlopes;
	public bool roamWhenIdle;
	public bool mustEatToKill;
	public bool faintingWhenHitFromAbove;
	public PredatorReach attackReach;
	public PredatorReach chargeReach;
	public PredatorGrabHand grabHand;
	public Vector3 gravity = new Vector3(0, -29f, 0);
	public float liftOffDistance = 0.2f;
	public PredatorIntent startingIntent = PredatorIntent.Default;
	public bool staffBeamProof;
	private bool launching;
	private bool ledgeLanding;
	private bool givenUp;
	private Vector3 liftOffPosition = Vector3.zero;
	private bool liftOff;
	private bool dying;
	private bool attacking;
	private bool charging;
	private bool running;
	private bool turning;
	private bool extraordinary_animation;
	private int extraordinary_animation_index;
	private bool wantToJump;
	private bool rainy;
	private bool eatingPlayer;
	/// <summary>
	/// One counter per AnimationSpace value, indexed by the enum's integer value (0 to 4). A
	/// non-zero count means exclusive clips are running in that space, and playNextAnimation will
	/// not replace a clip of the same space.
	/// </summary>
	private int[] exclusiveAnimations = new int[Enum.GetValues(typeof(AnimationSpace)).Length];
	private exSprite sprite;
	private exSpriteAnimation animations;
	private Vector3 fullScale;
	private Vector3 defaultColliderSize;
	private PredatorIntent intent;
	private BoxCollider box;
	private ContactAwareBody contactAwareBody;
	private Animation currentAnimation;
	private bool hasForcedDirection;
	private WalkDirection forcedDirection;
	private bool hasVoluntaryDirection;
	private WalkDirection voluntaryDirection;
	private float timeOfLastIdleSound;
	private float timeOfLastRelaxAction;
	private bool nearby;
	private float lastNearbyUpdate;
	protected Rigidbody launchingFrom;
	/// <summary>
	/// While a ledge climb plays, trackingPosition moves in local coordinates toward
	/// animationTracker.endPos. TrackingPosition() exposes it in world space.
	/// </summary>
	private AnimationTracker animationTracker;
	private Vector3 trackingPosition = Vector3.zero;
	public float maxSpeed = 1f;
	public PredatorEngine attackEngine = new PredatorEngine { maxForce = 40f, maxMomentum = 1f };
	public PredatorEngine chargeEngine = new PredatorEngine { maxForce = 40f, maxMomentum = 3f };
	public PredatorEngine runEngine = new PredatorEngine { maxForce = 45f, maxMomentum = 6f };
	public PredatorEngine walkEngine = new PredatorEngine { maxForce = 20f, maxMomentum = 3f };
	public float jumpMomentum = 12f;
	private float currentDrag;
	[NonSerialized]
	private KinematicEndPhase kinematicEndPhase;
	[NonSerialized]
	private FrameInterpolation frameInterpolation;
	/// <summary>
	/// Set while the hint is LowLeft or LowRight. Jump requests are dropped then.
	/// </summary>
	private bool ignoringJumps;

	public virtual Animation AirLaunchAnimation()
	{
		return Animations.air_launch;
	}

	public virtual Animation ChaseGiveUpAnimation()
	{
		return Animations.chase_give_up;
	}

	public virtual Animation IdleAnimation()
	{
		return Animations.idle;
	}

	public virtual Animation RunAnimation()
	{
		return Animations.run;
	}

	public virtual Animation StopAnimation()
	{
		return Animations.stop;
	}

	public virtual Animation TurnAnimation()
	{
		return Animations.turn;
	}

	public virtual Animation ExtraOridnaryAnimation(int index)
	{
		return null;
	}

	/// <summary>
	/// Wraps a delegate as the ICallable that playAndThen expects for its completion callback.
	/// </summary>
	private static ICallable callable(Action action)
	{
		return new CallableAction(action);
	}

	/// <summary>
	/// Plays a landing sound only when the new clip changes space, the current clip is not in
	/// Nowhere, and no pooled source is busy. For example, going from air_down (Airborne) to idle
	/// (Grounded) plays landGround, and entering ledgegrab_land plays landLedge.
	/// </summary>
	public void checkForLanding(Animation animation)
	{
		if (animation.space != currentAnimation.space && currentAnimation.space != AnimationSpace.Nowhere && !audioSources.Busy())
		{
			if (animation == Animations.ledgegrab_land)
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.landLedge, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
			else if (animation.space == AnimationSpace.Grounded)
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.landGround, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
		}
	}

	/// <summary>
	/// Waits for the clip's length using scaled game time, then runs the callback. The callback
	/// runs whether or not another clip has been started in the meantime.
	/// </summary>
	public IEnumerator afterAnimation(Animation animation, ICallable f)
	{
		yield return new WaitForSeconds(animations.GetAnimation(animation.name).length);
		f.Call(new object[0]);
	}

	public void playAndThen(Animation animation, ICallable f)
	{
		checkForLanding(animation);
		animations.Play(animation.name);
		currentAnimation = animation;
		StartCoroutine(afterAnimation(animation, f));
	}

	/// <summary>
	/// A clip in a different space always replaces the current one. A clip in the same space is
	/// skipped if an exclusive clip is running there or if it is already playing. Once a Nowhere
	/// clip such as a death clip is current, nothing else is played.
	/// </summary>
	public void playNextAnimation(Animation animation)
	{
		if (animation.space == currentAnimation.space)
		{
			if (exclusiveAnimations[(int)animation.space] != 0 || currentAnimation == animation)
				return;
		}
		if (currentAnimation.space != AnimationSpace.Nowhere)
		{
			checkForLanding(animation);
			animations.Play(animation.name);
			currentAnimation = animation;
		}
	}

	/// <summary>
	/// Refuses to restart the clip that is already current, and refuses anything after a Nowhere
	/// clip.
	/// </summary>
	public bool canPlayExclusiveAnimation(Animation animation)
	{
		return currentAnimation != animation && currentAnimation.space != AnimationSpace.Nowhere;
	}

	public void playExclusiveAnimation(Animation animation)
	{
		playExclusiveAnimationAndThen(animation, null);
	}

	/// <summary>
	/// The counter is raised before playing and lowered in the completion callback, so nested
	/// exclusive clips in one space stack. If the clip is refused, f never runs, and state that the
	/// caller resets inside f stays set.
	/// </summary>
	public void playExclusiveAnimationAndThen(Animation animation, ICallable f)
	{
		if (canPlayExclusiveAnimation(animation))
		{
			exclusiveAnimations[(int)animation.space]++;
			playAndThen(animation, callable(() =>
			{
				exclusiveAnimations[(int)animation.space]--;
				if (f != null)
					f.Call(new object[0]);
			}));
		}
	}

	/// <summary>
	/// Re-rolls idle versus walk at most every 2 seconds, and only while the intent is already Walk
	/// or Idle. The integer Random.Range(0, 2) returns 0 or 1. The idle sound is further throttled
	/// by timeBetweenIdleSounds.
	/// </summary>
	public void roam()
	{
		if (roamWhenIdle)
		{
			bool relaxed = intent == PredatorIntent.Walk || intent == PredatorIntent.Idle;
			if (relaxed && Time.time - timeOfLastRelaxAction > 2f)
			{
				timeOfLastRelaxAction = Time.time;
				PredatorIntent[] choices = new PredatorIntent[] { PredatorIntent.Idle, PredatorIntent.Walk };
				intent = choices[Random.Range(0, 2)];
				if (intent == PredatorIntent.Walk)
					turnRandomly();
				else if (Time.time > timeOfLastIdleSound + timeBetweenIdleSounds)
				{
					timeOfLastIdleSound = Time.time;
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.idle, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
				}
			}
		}
	}

	/// <summary>
	/// Makes the same roll as roam, but without its 2-second and intent checks, and it restarts
	/// that 2-second timer. Without roaming it always falls back to Idle.
	/// </summary>
	public void walkOrStayIdle()
	{
		if (roamWhenIdle)
		{
			timeOfLastRelaxAction = Time.time;
			PredatorIntent[] choices = new PredatorIntent[] { PredatorIntent.Idle, PredatorIntent.Walk };
			intent = choices[Random.Range(0, 2)];
			if (intent == PredatorIntent.Walk)
				turnRandomly();
			else if (Time.time > timeOfLastIdleSound + timeBetweenIdleSounds)
			{
				timeOfLastIdleSound = Time.time;
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.idle, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
			}
		}
		else
			intent = PredatorIntent.Idle;
	}

	/// <summary>
	/// A forced direction wins over a voluntary one, which wins over a coin flip.
	/// </summary>
	public void turnRandomly()
	{
		if (hasForcedDirection)
		{
			if (forcedDirection == WalkDirection.Left) _turnLeft(); else _turnRight();
		}
		else if (hasVoluntaryDirection)
		{
			if (voluntaryDirection == WalkDirection.Left) _turnLeft(); else _turnRight();
		}
		else if (Random.Range(0, 2) != 0)
			_turnLeft();
		else
			_turnRight();
	}

	/// <summary>
	/// Setting nearby enables the once-per-second facing updates in Update.
	/// </summary>
	public void chaseNearby()
	{
		nearby = true;
		intent = PredatorIntent.Approach;
	}

	/// <summary>
	/// Faces the player by comparing x positions; equal x keeps the current facing. This is skipped
	/// mid-jump or on a ledge, and since lastNearbyUpdate only advances when it runs, Update
	/// retries on the next frame.
	/// </summary>
	public void nearbyUpdate()
	{
		Player player = Player.player;
		if (player && !IsJumping() && !OnLedge())
		{
			lastNearbyUpdate = Time.time;
			if (transform.position.x > player.transform.position.x)
				_turnLeft();
			else if (transform.position.x < player.transform.position.x)
				_turnRight();
		}
	}

	/// <summary>
	/// Clears the eating state set by the attack branch of FixedUpdate, which blocks turning,
	/// dying, jumping and collisions until it is cleared.
	/// </summary>
	public virtual void endAttack()
	{
		eatingPlayer = false;
		Player.player.Die(CauseOfDeath.Eaten);
	}

	public virtual void giveUpSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.chaseGiveUp, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
	}

	public virtual void endGiveUp()
	{
		givenUp = false;
	}

	/// <summary>
	/// The ledgeLanding flag blocks re-entry and makes OnLedge true until the climb finishes.
	/// Making the body kinematic stops physics while the snap coroutine moves the transform and the
	/// collider follows the landing clip's frames.
	/// </summary>
	public virtual void ledgeLand(Ledge ledge)
	{
		if (!ledgeLanding)
		{
			localbody.isKinematic = true;
			ledgeLanding = true;
			frameInterpolation = new FrameInterpolation(animations.GetAnimation(Animations.ledgegrab_land.name), Time.fixedDeltaTime, sprite.scale, sprite.offset);
			StartCoroutine(snapToLedge(ledge));
			playExclusiveAnimationAndThen(Animations.ledgegrab_land, callable(() =>
			{
				frameInterpolation = null;
				ledgeLandRecover();
			}));
		}
	}

	public void ledgeLandRecover()
	{
		_climb();
	}

	/// <summary>
	/// Both matrices are captured once, so each step blends in the creature's starting local frame.
	/// Over frames = ceil(0.1 / fixedDeltaTime) steps (5 when the step is 0.02), the sprite offset
	/// point slides linearly onto the ledge. At i == frames the position becomes ledgePos - oPos,
	/// which puts the offset exactly on the ledge. The ledge position is re-read every step, so a
	/// moving ledge is followed.
	/// </summary>
	public IEnumerator snapToLedge(Ledge ledge)
	{
		float movementSeconds = 0.1f;
		Matrix4x4 toLocal = transform.worldToLocalMatrix;
		Matrix4x4 toWorld = transform.localToWorldMatrix;
		float frames = Mathf.Ceil(movementSeconds / Time.fixedDeltaTime);
		Vector2 oPos = sprite.offset;
		int lastFrame = checked((int)(frames + 1));
		for (int i = 1; i < lastFrame; i++)
		{
			Vector2 ledgePos = toLocal.MultiplyPoint3x4(ledge.transform.position);
			transform.position = toWorld.MultiplyPoint3x4(((frames - i) * oPos + i * ledgePos) / frames - oPos);
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Chooses the upward force that brings vertical momentum to jumpMomentum in one fixed step.
	/// For example, with mass 1, vy -2 and a step of 0.02: (12 + 2) / 0.02 = 700, and NewAddForce
	/// turns that into an impulse of 14, leaving vy at 12. The ground body that was jumped from
	/// receives the opposite force.
	/// </summary>
	public virtual void endLaunch()
	{
		if (!audioSources.Busy())
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.jump, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
		float momentum = localbody.mass * localbody.velocity.y;
		float force = (jumpMomentum - momentum) / Time.fixedDeltaTime;
		Vector3 jumpForce = new Vector3(0, force, 0);
		if (launchingFrom)
			launchingFrom.AddForce(-jumpForce);
		NewAddForce(jumpForce);
	}

	/// <summary>
	/// Runs after the air_land clip. A slow horizontal speed leads to the landing-to-idle tween
	/// (unless the player is being eaten); otherwise running resumes.
	/// </summary>
	public void recover()
	{
		if (_grounded())
		{
			wantToJump = false;
			if (_stopSpeed(new Vector3(localbody.velocity.x, 0, 0)))
			{
				if (!eatingPlayer)
					playExclusiveAnimation(Animations.air_land_idle_tween);
			}
			else
				playNextAnimation(RunAnimation());
		}
	}

	public virtual void footstepSound()
	{
		if (!audioSources.Busy())
		{
			if (rainy)
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.footstepsRainy, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
			else
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.footsteps, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
		}
	}

	/// <summary>
	/// The order matters. The box must be cached before the vertices and the default size are read.
	/// currentAnimation must be non-null before any play call compares against it. The initial end
	/// phase with grounded = true makes the creature count as grounded until contact sensing first
	/// reports ground.
	/// </summary>
	public virtual void Awake()
	{
		intent = startingIntent;
		timeOfLastRelaxAction = Time.time;
		box = collider as BoxCollider;
		_buildVertsFromBox();
		defaultColliderSize = box.size;
		fullScale = transform.localScale;
		currentAnimation = IdleAnimation();
		audioSources = GetComponent<AudioSourcePool>();
		localbody = rigidbody;
		localTransform = transform;
		PredatorAnimationHandler animationHandler = ConnectPredatorPart<PredatorAnimationHandler>();
		sprite = animationHandler.GetComponent<exSprite>();
		animations = animationHandler.GetComponent<exSpriteAnimation>();
		contactAwareBody = GetComponent<ContactAwareBody>();
		contactAwareBody.SetListener(this);
		grabHand = ConnectPredatorPart<PredatorGrabHand>();
		MonsterNavigator navigator = GetComponent<MonsterNavigator>();
		navigator.Listen(this);
		kinematicEndPhase = new KinematicEndPhase { grounded = true, speed = new Vector3(0, 0, 0), turnAround = false };
		StartCoroutine(endKinematicPhaseWhenGrounded());
	}

	/// <summary>
	/// Looks for a SceneSounds on the root only if SetSceneSounds has not already supplied one.
	/// </summary>
	public virtual void Start()
	{
		if (!sceneSounds)
			sceneSounds = transform.root.GetComponent<SceneSounds>();
	}

	/// <summary>
	/// Takes the first matching component in the children and gives it a back-reference. If none
	/// exists, the assignment throws a NullReferenceException.
	/// </summary>
	public P ConnectPredatorPart<P>() where P : MonoBehaviour, IPredatorPart
	{
		P part = GetComponentInChildren<P>();
		part.predator = this;
		return part;
	}

	/// <summary>
	/// Hints are ignored while dying. Coroutines cannot start on an inactive object, so hints
	/// arriving then are dropped.
	/// </summary>
	public virtual void OnNewHint(MonsterNavigationHint hint)
	{
		if (dying)
			return;
		if (gameObject.activeInHierarchy)
			StartCoroutine(ApplyNewHint(hint));
	}

	/// <summary>
	/// Defers the hint until a ledge climb ends; _climb also re-applies the stored hint when it
	/// finishes.
	/// </summary>
	public IEnumerator ApplyNewHint(MonsterNavigationHint hint)
	{
		while (OnLedge())
			yield return new WaitForFixedUpdate();
		playerPositionHint = hint;
		ActOnPlayerPositionHint();
	}

	/// <summary>
	/// InRange starts a close chase. A directional hint turns the creature and sets Approach. Any
	/// other hint, while the intent is a pursuit (not Default, Idle or Walk), drops back to walking
	/// or idling and sets givenUp, which selects the give-up clip while stopped until endGiveUp
	/// clears it.
	/// </summary>
	public void ActOnPlayerPositionHint()
	{
		ignoringJumps = playerPositionHint == MonsterNavigationHint.LowLeft || playerPositionHint == MonsterNavigationHint.LowRight;
		if (playerPositionHint == MonsterNavigationHint.InRange)
			chaseNearby();
		else
		{
			nearby = false;
			if (FollowMonsterNavigationHint())
				intent = PredatorIntent.Approach;
			else if (intent != PredatorIntent.Default && intent != PredatorIntent.Idle && intent != PredatorIntent.Walk)
			{
				if (roamWhenIdle)
					intent = PredatorIntent.Walk;
				else
					intent = PredatorIntent.Idle;
				givenUp = true;
			}
		}
	}

	/// <summary>
	/// Returns true only when the hint names a side, after turning toward it.
	/// </summary>
	public bool FollowMonsterNavigationHint()
	{
		if (playerPositionHint == MonsterNavigationHint.Left || playerPositionHint == MonsterNavigationHint.LowLeft)
		{
			_turnLeft();
			return true;
		}
		if (playerPositionHint == MonsterNavigationHint.Right || playerPositionHint == MonsterNavigationHint.LowRight)
		{
			_turnRight();
			return true;
		}
		return false;
	}

	public virtual void OnCeilingContact()
	{
	}

	public virtual void OnFrontContact()
	{
	}

	public virtual void OnGroundContactLost()
	{
	}

	public virtual void SetSceneSounds(SceneSounds sounds)
	{
		sceneSounds = sounds;
	}

	public virtual void OnGroundContact()
	{
		if (!localbody.isKinematic && liftOff)
		{
			if (Mathf.Abs(transform.position.y - liftOffPosition.y) > liftOffDistance && !eatingPlayer)
				playExclusiveAnimationAndThen(Animations.air_land, callable(recover));
		}
	}

	/// <summary>
	/// Uses the end phase's flag while one is pending; otherwise uses live contact data.
	/// </summary>
	public bool _grounded()
	{
		return kinematicEndPhase == null ? contactAwareBody.IsGrounded() : kinematicEndPhase.grounded;
	}

	public virtual bool Grounded()
	{
		return _grounded();
	}

	/// <summary>
	/// Any means the opposite of the current facing: when facing left it gives Right. Right falls
	/// through to the final return.
	/// </summary>
	public WalkDirection TurnDirectionToWalkDirection(TurnDirection direction)
	{
		bool turnedLeft = _turnedLeft();
		if (direction == TurnDirection.Left || direction == TurnDirection.Any && !turnedLeft)
			return WalkDirection.Left;
		return WalkDirection.Right;
	}

	/// <summary>
	/// While approaching, only the direction is recorded, so the chase is not interrupted.
	/// </summary>
	public void VoluntaryTurn(TurnDirection direction)
	{
		hasVoluntaryDirection = true;
		voluntaryDirection = TurnDirectionToWalkDirection(direction);
		if (intent != PredatorIntent.Approach)
			walkOrStayIdle();
	}

	public void VoluntaryTurnEnd()
	{
		hasVoluntaryDirection = false;
	}

	public void ForcedTurn(TurnDirection direction)
	{
		hasForcedDirection = true;
		forcedDirection = TurnDirectionToWalkDirection(direction);
	}

	public void ForcedTurnEnd()
	{
		hasForcedDirection = false;
	}

	/// <summary>
	/// True when a forced direction differs from the current facing. FixedUpdate then suppresses
	/// walking and approaching until the turn completes.
	/// </summary>
	public bool IsForcedToTurn()
	{
		return hasForcedDirection
			&& (forcedDirection == WalkDirection.Right && _turnedLeft()
				|| forcedDirection == WalkDirection.Left && !_turnedLeft());
	}

	/// <summary>
	/// Facing is encoded in the sign of the x scale; a negative sign means facing left.
	/// </summary>
	public bool _turnedLeft()
	{
		return transform.localScale.x < 0;
	}

	public void _turnLeft()
	{
		if (!_turnedLeft())
			Turn();
	}

	public void _turnRight()
	{
		if (_turnedLeft())
			Turn();
	}

	/// <summary>
	/// In the air the x scale is flipped at once. On the ground the turn clip plays first, and the
	/// flip happens in its callback. Just before flipping, the sprite is set to the first frame of
	/// the clip expected next, so the flipped sprite shows that frame. The turning flag blocks
	/// movement and further turns meanwhile.
	/// </summary>
	public void Turn()
	{
		if (!turning && !eatingPlayer && !extraordinary_animation)
		{
			if (!_grounded())
			{
				Vector3 scale = transform.localScale;
				scale.x = -transform.localScale.x;
				transform.localScale = scale;
			}
			else
			{
				Animation turnAnimation = TurnAnimation();
				if (canPlayExclusiveAnimation(turnAnimation))
				{
					turning = true;
					playExclusiveAnimationAndThen(turnAnimation, callable(() =>
					{
						if (!dying)
						{
							turning = false;
							Animation next = NextProbableAnimation();
							if (next != null)
							{
								exSpriteAnimClip.FrameInfo frame = animations.GetAnimation(next.name).clip.frameInfos[0];
								sprite.SetSprite(frame.atlas, frame.index, false);
							}
							Vector3 scale = transform.localScale;
							scale.x = -transform.localScale.x;
							transform.localScale = scale;
						}
					}));
				}
			}
		}
	}

	/// <summary>
	/// While set, movement and turning are blocked, and a stopped creature plays
	/// ExtraOridnaryAnimation(index).
	/// </summary>
	public void extraordinaryAnimation(int index)
	{
		extraordinary_animation = true;
		extraordinary_animation_index = index;
	}

	public virtual void endExtraordinaryAnimation()
	{
		extraordinary_animation = false;
	}

	/// <summary>
	/// Compares the squared speed with 0.16, so any speed below 0.4 counts as stopped.
	/// </summary>
	public bool _stopSpeed(Vector3 s)
	{
		float limit = 0.16f;
		float squared = s.sqrMagnitude;
		return -limit < squared && squared < limit;
	}

	/// <summary>
	/// Centre of the current sprite's bounding rectangle, in the sprite's local space.
	/// </summary>
	public Vector3 _spritePosition()
	{
		Rect rect = sprite.boundingRect;
		return new Vector3(rect.x + rect.width / 2f, rect.y + rect.height / 2f, 0);
	}

	/// <summary>
	/// Centre of an atlas element's trimmed area relative to the centre of its full frame. y is
	/// flipped via height minus the trim centre, then the result is scaled and added to the sprite
	/// offset. For example, a 100x100 frame trimmed to x 60..80, y 10..30 has centre (70, 80) and
	/// half (50, 50), so the shift is (20, 30) times the scale.
	/// </summary>
	public Vector2 _spritePosition(exAtlas.Element element)
	{
		Rect trim = element.trimRect;
		int width = element.originalWidth;
		int height = element.originalHeight;
		Vector2 center = new Vector2((trim.xMin + trim.xMax) / 2f, height - (trim.yMin + trim.yMax) / 2f);
		Vector2 half = new Vector2(width, height) * 0.5f;
		Vector2 shift = Vector2.Scale(sprite.scale, center - half);
		return sprite.offset + shift;
	}

	/// <summary>
	/// Width and height are written separately so the box keeps its existing z depth. The vertices
	/// are rebuilt to match.
	/// </summary>
	public void _customCollider(Vector2 position, Vector2 size)
	{
		transform.localPosition = transform.localPosition * 1f;
		box.center = position;
		Vector3 boxSize = box.size;
		boxSize.x = size.x;
		box.size = boxSize;
		boxSize = box.size;
		boxSize.y = size.y;
		box.size = boxSize;
		_buildVertsFromBox();
	}

	/// <summary>
	/// Unlike the Vector2 overload, this one sets the depth to 1.
	/// </summary>
	public void _customCollider(Rect r)
	{
		transform.localPosition = transform.localPosition * 1f;
		box.center = new Vector3(r.x + r.width / 2f, r.y + r.height / 2f, 0);
		box.size = new Vector3(r.width, r.height, 1f);
		_buildVertsFromBox();
	}

	public void _resetColliderPosition()
	{
		box.center = Vector3.zero;
		box.size = defaultColliderSize;
		_buildVertsFromBox();
	}

	/// <summary>
	/// Corners in local collider space, in the order bottom-left, top-left, top-right,
	/// bottom-right.
	/// </summary>
	public void _buildVertsFromBox()
	{
		float halfWidth = box.size.x * 0.5f;
		float halfHeight = box.size.y * 0.5f;
		float x = box.center.x;
		float y = box.center.y;
		verts = new Vector2[]
		{
			new Vector2(x - halfWidth, y - halfHeight),
			new Vector2(x - halfWidth, y + halfHeight),
			new Vector2(x + halfWidth, y + halfHeight),
			new Vector2(x + halfWidth, y - halfHeight)
		};
	}

	/// <summary>
	/// The end phase stays in effect for one fixed step: FixedUpdate applies its speed, and
	/// _grounded reports its flag. Then it is cleared, and the stored hint is re-applied.
	/// </summary>
	public void _stopKinematicMode(KinematicEndPhase ef)
	{
		localbody.isKinematic = false;
		kinematicEndPhase = ef;
		StartCoroutine(endKinematicPhaseNextFrame());
	}

	/// <summary>
	/// Offset between the sprite centre in the last frame of endAnimation and in the first frame of
	/// nextAnimation. _climb uses it as the tracking target for the climb.
	/// </summary>
	public Vector3 _animationEndPos(string endAnimation, string nextAnimation)
	{
		var endFrames = animations.GetAnimation(endAnimation).clip.frameInfos;
		exSpriteAnimClip.FrameInfo endFrame = endFrames[checked(endFrames.Count - 1)];
		exSpriteAnimClip.FrameInfo nextFrame = animations.GetAnimation(nextAnimation).clip.frameInfos[0];
		Vector2 endPosition = _spritePosition(endFrame.atlas.elements[endFrame.index]);
		Vector2 nextPosition = _spritePosition(nextFrame.atlas.elements[nextFrame.index]);
		Vector2 delta = endPosition - nextPosition;
		return new Vector3(delta.x, delta.y, 0);
	}

	/// <summary>
	/// Spreads the remaining gap evenly over the fixed steps left. For example, with 0.1 s left and
	/// a step of 0.02 there are 5 steps, so one fifth of the gap is covered. At or past endTime
	/// there is one step, which returns endPos.
	/// </summary>
	public Vector3 _moveTowards(Vector3 curPos, Vector3 endPos, float endTime)
	{
		float steps = Mathf.Max(1f, Mathf.Round((endTime - Time.time) / Time.fixedDeltaTime));
		return ((steps - 1) * curPos + endPos) / steps;
	}

	/// <summary>
	/// Switches clips while keeping the sprite visually in place. The centre is measured before,
	/// the new frame is committed, and the transform is shifted by the difference through
	/// TransformPoint, so the shift is in local, scaled coordinates. If there is no current frame
	/// info, nothing after it runs and the body stays kinematic.
	/// </summary>
	public void _warpIntoNonKinematic(Animation animation, KinematicEndPhase ef)
	{
		Vector3 oldPosition = _spritePosition();
		playNextAnimation(animation);
		exSpriteAnimClip.FrameInfo frame = animations.GetCurFrameInfo();
		if (frame != null)
		{
			sprite.SetSprite(frame.atlas, frame.index, false);
			sprite.Commit();
			Vector2 newPosition = _spritePosition(frame.atlas.elements[frame.index]);
			Vector3 shift = new Vector3(oldPosition.x - newPosition.x, oldPosition.y - newPosition.y, 0);
			transform.position = transform.TransformPoint(shift);
			if (ef.turnAround)
			{
				Vector3 scale = transform.localScale;
				scale.x = -transform.localScale.x;
				transform.localScale = scale;
			}
			_resetColliderPosition();
			_stopKinematicMode(ef);
		}
	}

	/// <summary>
	/// Faint stays on the faint clip; unlike other deaths it does not destroy the object. The
	/// collider becomes a trigger after 0.1 s.
	/// </summary>
	public void Faint()
	{
		rigidbody.isKinematic = true;
		StartCoroutine(BecomeEtheralTrigger(0.1f));
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.faint, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
		playExclusiveAnimation(Animations.faint);
	}

	public void _climb()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.climbLedge, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
		string climbAnimation = Animations.ledgegrab_climb.name;
		Vector3 endPos = _animationEndPos(climbAnimation, IdleAnimation().name);
		exSpriteAnimState climbState = animations.GetAnimation(climbAnimation);
		animationTracker = new AnimationTracker { endPos = endPos, endTime = Time.time + climbState.length };
		frameInterpolation = new FrameInterpolation(climbState, Time.fixedDeltaTime, sprite.scale, sprite.offset);
		playExclusiveAnimationAndThen(Animations.ledgegrab_climb, callable(() =>
		{
			trackingPosition = Vector3.zero;
			animationTracker = null;
			_warpIntoNonKinematic(IdleAnimation(), new KinematicEndPhase { grounded = true, speed = new Vector3(0, 0, 0), turnAround = false });
			frameInterpolation = null;
			ledgeLanding = false;
			ActOnPlayerPositionHint();
		}));
	}

	public Vector3 TrackingPosition()
	{
		return transform.TransformPoint(trackingPosition);
	}

	public virtual bool Die(CauseOfDeath cod)
	{
		return Die(cod, false);
	}

	/// <summary>
	/// Returns false if the creature is already dying or eating the player. Other causes raise
	/// drag, turn the collider into a trigger after 0.2 s, choose the air or ground death clip by
	/// the grounded state, and destroy the object when that clip ends. Death clips are in the
	/// Nowhere space, so no later clip replaces them.
	/// </summary>
	public virtual bool Die(CauseOfDeath cod, bool force)
	{
		if (dying || eatingPlayer)
			return false;
		dying = true;
		if (cod == CauseOfDeath.Faint)
			Faint();
		else
		{
			localbody.drag = 1000f;
			StartCoroutine(BecomeEtheralTrigger(0.2f));
			Animation deathAnimation = !_grounded() ? Animations.air_death_killzone : Animations.death_killzone;
			DeathParticles();
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.death, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
			playExclusiveAnimationAndThen(deathAnimation, callable(() => Object.Destroy(gameObject)));
		}
		return true;
	}

	public virtual void DeathParticles()
	{
	}

	/// <summary>
	/// After the delay, the collider becomes a trigger, so it no longer pushes against other
	/// colliders.
	/// </summary>
	public IEnumerator BecomeEtheralTrigger(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.layer = 11;
		box.isTrigger = true;
	}

	/// <summary>
	/// Limits nearbyUpdate to roughly once per second while chasing close up.
	/// </summary>
	public void Update()
	{
		if (nearby && lastNearbyUpdate + 1f < Time.time && !dying)
			nearbyUpdate();
	}

	/// <summary>
	/// Any entering trigger that carries a StaffChargeHand kills the creature unless staffBeamProof
	/// is set.
	/// </summary>
	public void OnTriggerEnter(Collider collider)
	{
		StaffChargeHand hand = collider.GetComponent<StaffChargeHand>();
		if (hand && !staffBeamProof)
			Die(CauseOfDeath.KillZone);
	}

	/// <summary>
	/// A body above the creature whose relative vertical velocity is below -12 makes it faint (when
	/// enabled). Otherwise, touching the player kills the player, unless kills must go through
	/// eating.
	/// </summary>
	public void OnCollisionEnter(Collision collision)
	{
		Rigidbody otherBody = collision.rigidbody;
		if (dying || eatingPlayer || !otherBody)
			return;
		if (faintingWhenHitFromAbove && otherBody.position.y > transform.position.y && collision.relativeVelocity.y < -12f)
		{
			Die(CauseOfDeath.Faint);
			return;
		}
		if (!mustEatToKill)
		{
			Player player = collision.gameObject.GetComponent<Player>();
			if (player)
				player.Die(CauseOfDeath.Hit);
		}
	}

	public void FixedUpdate()
	{
		Vector3 slopeNormal = default(Vector3);
		if (!dying)
		{
			// Caps speed through drag equal to the excess speed. For example, maxSpeed 1 at speed
			// 3 gives drag 2; the drag drops back to 0 once the creature is under the cap.
			if (localbody.velocity.sqrMagnitude > maxSpeed * maxSpeed)
				localbody.drag = currentDrag = localbody.velocity.magnitude - maxSpeed;
			else
				localbody.drag = currentDrag = 0;
		}
		bool turnedLeft = _turnedLeft();
		// Physics is off here, so the lift-off tracking is reset, and only collider shaping and
		// the tracking position advance.
		if (localbody.isKinematic)
		{
			liftOff = false;
			if (frameInterpolation != null && frameInterpolation.MoveNext())
				_customCollider(frameInterpolation.GetPosition(), frameInterpolation.GetSize());
			if (animationTracker != null)
				trackingPosition = _moveTowards(trackingPosition, animationTracker.endPos, animationTracker.endTime);
		}
		else
		{
			SurroundingsData surroundings = contactAwareBody.GetSurroundingsData(turnedLeft);
			ContactData ground = surroundings.ground;
			if (!dying)
				localbody.drag = currentDrag;
			if (kinematicEndPhase != null)
			{
				// mass / dt times the speed adds that momentum within one step. Multiplying by
				// localScale mirrors x to the current facing.
				Vector3 speed = Vector3.Scale(transform.localScale, kinematicEndPhase.speed);
				localbody.AddForce(localbody.mass / Time.fixedDeltaTime * speed);
			}
			// The first ungrounded step records a reference point. Past liftOffDistance the air
			// clips start. While rising, the reference moves up, so the fall and the landing check
			// in OnGroundContact measure from near the peak.
			if (ground.contact || launching)
				liftOff = false;
			else if (!liftOff)
			{
				liftOffPosition = transform.position;
				liftOff = true;
			}
			else if (Mathf.Abs(transform.position.y - liftOffPosition.y) > liftOffDistance)
			{
				if (localbody.velocity.y > 0.01f)
				{
					liftOffPosition = transform.position;
					playNextAnimation(Animations.air_up);
				}
				if (localbody.velocity.y < -0.01f)
					playNextAnimation(Animations.air_down);
			}
			if (_grounded() && !turning)
				roam();
			// The previous states allow start sounds to play only on the step a mode begins.
			bool wasAttacking = attacking;
			bool wasCharging = charging;
			bool wasRunning = running;
			bool walking = intent == PredatorIntent.Walk && !IsForcedToTurn();
			bool approaching = intent == PredatorIntent.Approach && !IsForcedToTurn();
			// ReferenceEquals bypasses Unity's overloaded null check, so only a reach that was
			// never assigned counts as absent.
			charging = approaching && !ReferenceEquals(chargeReach, null) && chargeReach.withinReach;
			attacking = approaching && !ReferenceEquals(attackReach, null)
				&& attackReach.withinReach && (!mustEatToKill || attackReach.playerCanGetEaten);
			// Attacking does not exclude running, but the attack branch is tested first below.
			running = approaching && !walking && !charging && intent == PredatorIntent.Approach;
			bool startedAttacking = attacking && !wasAttacking;
			bool startedCharging = charging && !wasCharging;
			bool startedRunning = running && !wasRunning;
			if (!IsForcedToTurn())
				FollowMonsterNavigationHint();
			if (!turning && !extraordinary_animation && (walking || running || charging || attacking))
			{
				if (walking)
				{
					if (ground.contact)
						playNextAnimation(Animations.walk);
					MoveNow(ground, walkEngine);
				}
				else if (attacking)
				{
					if (ground.contact)
					{
						if (startedAttacking)
							SoundConfig.play(audioSources.GetIdle(), localSoundConfig.attack, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
						// Eating makes the attack exclusive and sets eatingPlayer, which holds
						// until endAttack clears it.
						if (mustEatToKill)
						{
							if (!dying)
								Player.player.PrepareToBeEaten();
							eatingPlayer = true;
							playExclusiveAnimation(Animations.attack);
						}
						else
							playNextAnimation(Animations.attack);
					}
					MoveNow(ground, attackEngine);
				}
				else if (charging)
				{
					if (startedCharging)
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.charge, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
					if (ground.contact)
						playNextAnimation(Animations.charge);
					MoveNow(ground, chargeEngine);
				}
				else
				{
					if (startedRunning)
						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.startRun, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
					if (ground.contact)
						playNextAnimation(RunAnimation());
					MoveNow(ground, runEngine);
				}
			}
			else if (ground.contact)
			{
				// Brakes with friction-scaled force. The idle-type clip plays only once the
				// creature is slow enough to stop fully; until then the stop clip plays.
				if (TryToStop(ground.speed, ground.friction))
				{
					if (intent == PredatorIntent.Default)
						playNextAnimation(Animations.@default);
					else if (extraordinary_animation)
						playNextAnimation(ExtraOridnaryAnimation(extraordinary_animation_index));
					else if (givenUp)
						playNextAnimation(ChaseGiveUpAnimation());
					else
						playNextAnimation(IdleAnimation());
				}
				else
					playNextAnimation(StopAnimation());
			}
			// A jump requested by Jump starts only on the ground and outside turns, eating and
			// special clips. launching stays true for the launch clip's length, and the ground
			// body is remembered so endLaunch can push it back.
			if (wantToJump && !turning && !eatingPlayer && !extraordinary_animation && ground.contact && !launching)
			{
				wantToJump = false;
				launching = true;
				launchingFrom = ground.rigidbody;
				playExclusiveAnimation(AirLaunchAnimation());
				StartCoroutine(endLaunchingAfterAnimation());
			}
			// Gravity is rotated into the creature's frame, so it tilts along with the slope
			// rotation below.
			localbody.AddForce(transform.TransformDirection(gravity));
			if (rotateInSlopes && ground.contact)
			{
				RaycastHit hit;
				int layerMask = 1;
				// Casts 3 units down from 0.3 local units toward the facing side (a negative x
				// scale mirrors the point). Mask 1 limits the ray to layer 0.
				if (Physics.Raycast(transform.TransformPoint(new Vector3(0.3f, 0, 0)), Vector3.down, out hit, 3f, layerMask))
					slopeNormal = hit.normal;
				// Rotation per step is limited by horizontal speed: at vx 4, at most 3.4 degrees.
				// The current angle is normalised into -180..180, so 350 becomes -10.
				float maxRotation = 0.85f * Mathf.Abs(localbody.velocity.x);
				float targetAngle = -Mathf.Sign(slopeNormal.x) * Vector3.Angle(slopeNormal, Vector3.up);
				Vector3 angles = transform.eulerAngles;
				angles.z = Mathf.Repeat(angles.z + 180f, 360f) - 180f;
				float rotation = targetAngle - angles.z;
				rotation = Mathf.Sign(rotation) * Mathf.Min(maxRotation, Mathf.Abs(rotation));
				transform.eulerAngles = new Vector3(angles.x, angles.y, angles.z + rotation);
				localbody.MoveRotation(transform.rotation);
			}
		}
	}

	/// <summary>
	/// Repeats FixedUpdate's clip choice without side effects, using the mode flags from the last
	/// step. It returns null in the air, so Turn then leaves the sprite as it is.
	/// </summary>
	public Animation NextProbableAnimation()
	{
		bool turnedLeft = _turnedLeft();
		SurroundingsData surroundings = contactAwareBody.GetSurroundingsData(turnedLeft);
		ContactData ground = surroundings.ground;
		bool walking = intent == PredatorIntent.Walk && !IsForcedToTurn();
		if (!turning && (walking || running || charging || attacking))
		{
			if (walking)
				return Animations.walk;
			if (attacking)
				return Animations.attack;
			if (charging)
				return Animations.charge;
			return RunAnimation();
		}
		if (!ground.contact)
			return null;
		if (intent == PredatorIntent.Default)
			return Animations.@default;
		if (extraordinary_animation)
			return ExtraOridnaryAnimation(extraordinary_animation_index);
		if (givenUp)
			return ChaseGiveUpAnimation();
		return IdleAnimation();
	}

	/// <summary>
	/// Pushes toward the engine's target momentum relative to the ground. Facing is judged against
	/// the scale captured in Awake. For example, with mass 1, relative vx 1, walkEngine and a step
	/// of 0.02: (3 - 1) / 0.02 = 100, capped to maxForce 20. At or beyond the target momentum it
	/// brakes on the ground instead.
	/// </summary>
	public void MoveNow(ContactData ground, PredatorEngine engine)
	{
		bool flipped = transform.localScale.x != fullScale.x;
		float momentum;
		if (ground.contact)
			momentum = localbody.mass * (localbody.velocity.x - ground.speed.x);
		else
			momentum = localbody.mass * localbody.velocity.x;
		if (flipped)
		{
			float force = Mathf.Max(-engine.maxForce, (-engine.maxMomentum - momentum) / Time.fixedDeltaTime);
			if (force < 0)
				localbody.AddForce(new Vector3(force, 0, 0));
			else if (ground.contact)
				TryToStop(ground.speed, ground.friction);
		}
		else
		{
			float force = Mathf.Min(engine.maxForce, (engine.maxMomentum - momentum) / Time.fixedDeltaTime);
			if (force > 0)
				localbody.AddForce(new Vector3(force, 0, 0));
			else if (ground.contact)
				TryToStop(ground.speed, ground.friction);
		}
	}

	/// <summary>
	/// stopForce cancels the velocity relative to the ground in one step. Below the stop speed it
	/// is applied in full and true is returned; otherwise only the friction share of it is applied.
	/// </summary>
	public bool TryToStop(Vector3 speed, float friction)
	{
		Vector3 relativeVelocity = localbody.velocity - speed;
		Vector3 stopForce = -(localbody.mass * relativeVelocity) / Time.fixedDeltaTime;
		if (_stopSpeed(new Vector3(relativeVelocity.x, relativeVelocity.y, 0)))
		{
			localbody.AddForce(new Vector3(stopForce.x, stopForce.y, 0));
			return true;
		}
		localbody.AddForce(new Vector3(stopForce.x * friction, stopForce.y * friction, 0));
		return false;
	}

	/// <summary>
	/// Only marks the wish; FixedUpdate performs the jump when grounded. This method also
	/// overwrites running from the current intent.
	/// </summary>
	public void Jump()
	{
		bool walking = intent == PredatorIntent.Walk;
		running = intent == PredatorIntent.Approach;
		if ((walking || running) && !ignoringJumps)
			wantToJump = true;
	}

	public void NoJump()
	{
		wantToJump = false;
	}

	public bool OnLedge()
	{
		return ledgeLanding;
	}

	public bool IsJumping()
	{
		return launching;
	}

	public virtual void SetRainyGraphical(bool r)
	{
	}

	public virtual void SetRainyAudible(bool r)
	{
		rainy = r;
	}

	/// <summary>
	/// An impulse of force × dt gives the same momentum change as that force held for one fixed
	/// step.
	/// </summary>
	public void NewAddForce(Vector3 force)
	{
		localbody.AddForce(force * Time.fixedDeltaTime, ForceMode.Impulse);
	}

	/// <summary>
	/// Started from Awake; it clears the initial end phase once contact sensing first reports
	/// ground.
	/// </summary>
	private IEnumerator endKinematicPhaseWhenGrounded()
	{
		while (!contactAwareBody.IsGrounded())
			yield return new WaitForFixedUpdate();
		kinematicEndPhase = null;
	}

	/// <summary>
	/// Waits one fixed step so FixedUpdate can apply the end phase's speed once before live
	/// contacts take over.
	/// </summary>
	private IEnumerator endKinematicPhaseNextFrame()
	{
		yield return new WaitForFixedUpdate();
		kinematicEndPhase = null;
		ActOnPlayerPositionHint();
	}

	private IEnumerator endLaunchingAfterAnimation()
	{
		yield return new WaitForSeconds(animations.GetAnimation(AirLaunchAnimation().name).length);
		launching = false;
	}

	/// <summary>
	/// name must match a clip name in the sprite animation component; space groups clips for
	/// exclusivity and landing sounds.
	/// </summary>
	[Serializable]
	public class Animation
	{
		public string name;
		public AnimationSpace space;
	}

	/// <summary>
	/// Shared instances. Animation has no equality override, so clips are compared by reference in
	/// playNextAnimation and checkForLanding. Overrides should therefore return stable instances.
	/// </summary>
	public static class Animations
	{
		[NonSerialized]
		private static AnimationSpace A = AnimationSpace.Airborne;
		[NonSerialized]
		private static AnimationSpace G = AnimationSpace.Grounded;
		[NonSerialized]
		private static AnimationSpace N = AnimationSpace.Nowhere;
		[NonSerialized]
		public static Animation air_down = new Animation { name = "air_down", space = A };
		[NonSerialized]
		public static Animation air_up = new Animation { name = "air_up", space = A };
		[NonSerialized]
		public static Animation air_land = new Animation { name = "air_land", space = G };
		[NonSerialized]
		public static Animation air_land_idle_tween = new Animation { name = "air_land_idle_tween", space = G };
		[NonSerialized]
		public static Animation air_launch = new Animation { name = "air_launch", space = G };
		[NonSerialized]
		public static Animation attack = new Animation { name = "attack", space = G };
		[NonSerialized]
		public static Animation charge = new Animation { name = "charge", space = G };
		[NonSerialized]
		public static Animation chase_give_up = new Animation { name = "chase_give_up", space = G };
		[NonSerialized]
		public static Animation @default = new Animation { name = "default", space = G };
		[NonSerialized]
		public static Animation faint = new Animation { name = "faint", space = G };
		[NonSerialized]
		public static Animation idle = new Animation { name = "idle", space = G };
		[NonSerialized]
		public static Animation ledgegrab_climb = new Animation { name = "ledgegrab_climb", space = G };
		[NonSerialized]
		public static Animation ledgegrab_land = new Animation { name = "ledgegrab_land", space = G };
		[NonSerialized]
		public static Animation run = new Animation { name = "run", space = G };
		[NonSerialized]
		public static Animation stop = new Animation { name = "stop", space = G };
		[NonSerialized]
		public static Animation turn = new Animation { name = "turn", space = G };
		[NonSerialized]
		public static Animation walk = new Animation { name = "walk", space = G };
		[NonSerialized]
		public static Animation air_death_killzone = new Animation { name = "air_death_killzone", space = N };
		[NonSerialized]
		public static Animation death_killzone = new Animation { name = "death_killzone", space = N };
	}

	[Serializable]
	public class AnimationTracker
	{
		protected Vector3 _endPos;
		protected float _endTime;

		public Vector3 endPos
		{
			get { return _endPos; }
			set { _endPos = value; }
		}

		public float endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}
	}

	[Serializable]
	public class CallableAction : ICallable
	{
		public Action action;

		public CallableAction(Action action)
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
	/// The values index exclusiveAnimations. Nowhere is final: once the current clip is in it, no
	/// further clip is played.
	/// </summary>
	[Serializable]
	public enum AnimationSpace
	{
		Grounded = 0,
		Airborne = 1,
		Climbing = 2,
		Ceiling = 3,
		Nowhere = 4,
	}
}
