/*
 * Drives a boss in a Unity fight as a chain of timed steps: each attack plays a sprite animation,
 * schedules its next step through Delay coroutines or through the crown movement in Update, and
 * records its phase in currentState. Travel between spots is a crown that glides toward
 * crownTargetPosition in Update and calls onCrownArrival on landing; the entrance, teleports and
 * stage exits all use it. Player staff hits enter through HitByStaff, which either starts a
 * per-frame deflection beam or, from behind during a charge or bubble, hurts the boss, and
 * StopDeflecting later resumes whatever currentState names. Because pending steps are coroutines,
 * every StopAllCoroutines call cancels them, so any path that calls it must start the next step
 * itself. livesLeft, counting down from 3, speeds up movement, projectiles, charges and teleports
 * and picks the next stage.
 */
using Boo.Lang;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Difficulty scaling reads livesLeft throughout, and ResetFight returns the runtime fields to
/// their starting values so the fight can be replayed.
/// </summary>
[Serializable]
public class King : KingBossElement
{
	/// <summary>
	/// EnergyAttackDone waits twice this plus extraWaitAfterLargeEnergy: 3.5 * 2 + 0.5 gives 7.5
	/// seconds before the next attack is chosen.
	/// </summary>
	public float largeEnergyAttackWaveDelay = 3.5f;
	public float extraWaitAfterLargeEnergy = 0.5f;
	/// <summary>
	/// Base crown glide speed in units per second; Update multiplies it by a factor that grows as
	/// lives are lost and by crownSpeedMultiplier.
	/// </summary>
	public float crownMoveSpeed = 10f;
	public float energyAttackMoveSpeed = 20f;
	public AmbienceTrigger level2MusicTrigger;
	public AmbienceTrigger ambienceStopper;
	public exSpriteAnimation sprite;
	public exSpriteAnimation elecSprite;
	public exSpriteAnimation teleportEffect;
	public exSpriteAnimation impactBlast;
	public GameObject energyAttackPrefab;
	public GameObject bubblePrefab;
	public GameObject staffMurderBeamPrefab;
	public Transform energySpawnPoint;
	public Transform bubbleSpawnPoint;
	public Transform bubbleHomePoint;
	public Collider killZone;
	public KingBoxDetector forwardDetector;
	public KingBoxDetector backDetector;
	public Transform staffOriginPoint;
	public Transform staffSpawnPoint;
	public ParticleSystem[] trailParticles;
	public float teleChargeSpeed = 0.1f;
	public float chargeStepTime = 0.1f;
	public GameObject kingRunningBlinkBlocker;
	public Transform thronePointLeft;
	public Transform thronePointRight;
	public Transform bonfirePoint;
	public Transform teleChargeRightEndPoint;
	public Transform teleChargeLeftEndPoint;
	public Transform energySwordPointLeft;
	public Transform energySwordPointRight;
	public Transform bubblePoint1;
	public Transform bubblePoint2;
	public float bubbleMargin;
	public GameObject afterImage;
	public Collider swordKillZone;
	public Collider runningKillZone;
	public GameObject crownDeadCollider;
	public Collider mainCol;
	/// <summary>
	/// Local x of forwardDetector while a deflection is active; minReflectorDistance is its resting
	/// x, restored by ResetDeflector.
	/// </summary>
	public float maxReflectorDistance = -1.39563f;
	public float minReflectorDistance = -0.4046631f;
	public Transform energyAttackLeftStop;
	public Transform energyAttackRightStop;
	/// <summary>
	/// Starts at 3 and is lowered only by a back hit during a bubble phase; at 0 or below the boss
	/// dies.
	/// </summary>
	public int livesLeft = 3;
	bool canGetHit;
	bool beamUpdate;
	/// <summary>
	/// Counts finished sword energy attacks in a row; after the second one it is zeroed and a new
	/// attack type is chosen.
	/// </summary>
	int energySwordCounter;
	int currentBubblePosition;
	/// <summary>
	/// Counts attacks since the last charge; once it exceeds 2, ChooseNewAttack forces a charge
	/// attack, and PrepareChargeAttack zeroes it.
	/// </summary>
	int noChargeAttackCounter;
	GameObject currentEnergyAttack;
	KingAntiEscapeBubble currentBubble;
	Vector3 currentChargeTarget;
	System.Random rand;
	/// <summary>
	/// Phase marker read by HitByStaff, EnergyAttackSpawn, SwordEnergyAttackDone and StopDeflecting
	/// to decide what happens next.
	/// </summary>
	State currentState;
	Vector3 origPosition;
    /// <summary>
    /// Z rotation in degrees of the deflected beam; starts at -35 and rises toward zero each frame
    /// while deflecting.
    /// </summary>
    float currentDeflectAngle = -35;
	StaffBeam currentStaffBeam;
	GameObject currentStaffMurderPoint;
	Charge currentStaffCharge;
	Vector3 currentImpactPosition;
	/// <summary>
	/// A timer polled in Update rather than a coroutine, so StopAllCoroutines during a deflection
	/// does not cancel the large energy wait.
	/// </summary>
	bool wait;
	float targetWaitTime;
	ICallable afterWaitFunction;
	Renderer crownPointRenderer;
	Renderer impactBlastRenderer;
	KingSounds localSoundConfig;
	SceneSounds sceneSounds;
	AudioSourcePool audioSources;
	AudioSource runningAttackLongSound;
	AudioSource blockSoundSource;
	AudioSource dyingAudioSource;
	/// <summary>
	/// Crown glide state: Update moves toward crownTargetPosition shifted left by crownMoveOffset,
	/// then calls onCrownArrival once.
	/// </summary>
	Vector3 crownTargetPosition;
	Direction teleportTurnToTarget;
	bool crownMoving;
	float crownMoveOffset;
	/// <summary>
	/// Raised by 0.2 for each retry of a bubble teleport that lands unsafe, and set back to 1 on a
	/// successful landing.
	/// </summary>
	float crownSpeedMultiplier = 1;
	ICallable onCrownArrival;

	/// <summary>
	/// Caches the sound pool, the sound settings and the start position that ResetFight and
	/// QuickDeath return to.
	/// </summary>
	public void Awake()
	{
		this.audioSources = GetComponent<AudioSourcePool>();
		this.localSoundConfig = SoundConfig.config.king;
		this.origPosition = transform.position;
		this.rand = new System.Random();
		this.impactBlastRenderer = impactBlast.GetComponent<Renderer>();
	}

	public void Start()
	{
		this.sceneSounds = transform.root.GetComponent<SceneSounds>();
	}

	public override void ResetFight()
	{
		// Unity's overloaded comparison makes this true once the component has been destroyed, so
		// a reset after teardown does nothing.
		if (this == false)
			return;

		// Cancels every pending Delay step and running charge or bubble checker so no old callback
		// fires into the reset fight.
		StopAllCoroutines();
		TurnTo(Direction.Left);
		transform.position = origPosition;
		currentState = State.Reset;
		livesLeft = 3;
		noChargeAttackCounter = 0;
		currentDeflectAngle = -35;
		ResetDeflector();
		wait = false;
		mainCol.enabled = false;
		killZone.enabled = false;
		crownDeadCollider.SetActive(false);
		canGetHit = false;
		runningKillZone.enabled = false;
		beamUpdate = false;
		crownMoving = false;
		energySwordCounter = 0;
		crownSpeedMultiplier = 1;
		Play("Blank");
		// Leaves the impact blast on its end animation so no deflection spark stays visible.
		impactBlast.Play("Impact7DeflectEnd");

		if (runningAttackLongSound)
			runningAttackLongSound.Stop();

		if (blockSoundSource)
			blockSoundSource.Stop();

		if (dyingAudioSource)
			dyingAudioSource.Stop();

		teleportEffect.Stop();
		teleportEffect.SetFrame("Sparkle_White", 0);

		// Removes any live energy projectile and bubble so a restart begins with none in the
		// scene.
		if (currentEnergyAttack)
			Object.Destroy(currentEnergyAttack.gameObject);

		if (currentBubble)
			Object.Destroy(currentBubble.gameObject);

		forwardDetector.gameObject.SetActive(false);
		backDetector.gameObject.SetActive(false);
		kingRunningBlinkBlocker.SetActive(false);
		swordKillZone.enabled = false;

		foreach (ParticleSystem particle in trailParticles)
			particle.enableEmission = false;

		// Destroys any leftover staff beam and its end marker.
		ResetBeam();
	}

	/// <summary>
	/// Pushes the front detector out to maxReflectorDistance while a staff is being deflected;
	/// ResetDeflector pulls it back to minReflectorDistance.
	/// </summary>
	public void MoveDeflectorForward()
	{
		Vector3 pos = forwardDetector.transform.localPosition;
		pos.x = maxReflectorDistance;
		forwardDetector.transform.localPosition = pos;
	}

	public void ResetDeflector()
	{
		Vector3 pos = forwardDetector.transform.localPosition;
		pos.x = minReflectorDistance;
		forwardDetector.transform.localPosition = pos;
	}

	public void Update()
	{
		// Crown glide: with livesLeft 3 the factor is 1, with 1 it is 1 + 0.25 * 2 = 1.5, and a
		// crownSpeedMultiplier of 1.2 makes it 1.8.
		if (this.crownMoving)
		{
			float appliedSpeedIncrease = (1 + (0.25f * (3 - this.livesLeft))) * this.crownSpeedMultiplier;
			float step = crownMoveSpeed * Time.deltaTime * appliedSpeedIncrease;
			Vector3 realTargetPosition = new Vector3(crownTargetPosition.x - crownMoveOffset, crownTargetPosition.y, crownTargetPosition.z);
			Vector3 target = Vector3.MoveTowards(transform.position, realTargetPosition, step);
			// Distance is checked against the position from before this frame's move, so arrival
			// is seen on the frame after the crown reaches the target.
			if (Vector3.Distance(realTargetPosition, transform.position) < 0.001f)
			{
				// Cleared before the callback runs so the callback can start a new glide by
				// setting crownMoving again, as the bubble retry in TeleportTo does.
				crownMoving = false;
				onCrownArrival.Call(new object[0]);
			}
			else
			{
				transform.position = target;
			}
		}

		if (beamUpdate)
		{
			FakeStaffRay();
			// Maps the beam angle to one of ten frames: -35 gives 35 / 30 / 0.111 = 10.5,
			// truncated to 10, so frame 0; -15 gives 4.5, truncated to 4, so frame 6; near zero
			// gives frame 9 after clamping.
			int anim = (int)((currentDeflectAngle * -1 / 30 / 0.11111111f));
			int currentAnim = Mathf.Clamp(10 - anim, 0, 9);
			this.sprite.Play("DeflectHoldPush");
			this.sprite.Pause();
			this.sprite.SetFrame("DeflectHoldPush", currentAnim);
			this.elecSprite.SetFrame("DeflectHoldPush-Elec", currentAnim);
		}

		// Ends the large energy wait; a deflection still running is stopped first so the sprite
		// state is cleared before the next attack is chosen.
		if (wait && Time.time >= targetWaitTime)
		{
			wait = false;

			if (beamUpdate)
				StopDeflecting();

			afterWaitFunction.Call(new object[0]);
		}
	}

	/// <summary>
	/// Opening entrance: glides the crown from a throne point to a sword point, sparkles, plays
	/// TeleportIn, then starts the first attack.
	/// </summary>
	public void TeleportIn()
	{
		this.Play("CrownRotating");
		// Range with an exclusive upper bound yields 0, 1 or 2; only 0 uses the left sword point,
		// so 1 and 2 both arrive on the right side facing left.
		int selectSide = UnityEngine.Random.Range(0, 3);
		if (selectSide == 0)
        {
			this.crownTargetPosition = this.energySwordPointLeft.position;
            transform.position = thronePointRight.position;
			this.TurnTo(Direction.Right);
		}
        else
        {
			this.crownTargetPosition = this.energySwordPointRight.position;
            transform.position = thronePointLeft.position;
			this.TurnTo(Direction.Left);
		}

		this.crownMoving = true;
		this.crownMoveOffset = 0;
		this.onCrownArrival = new CallableAction(delegate ()
		{
			transform.position = this.crownTargetPosition;
			this.teleportEffect.Play("Sparkle_White");
			// The sparkle wait shrinks as lives fall: with livesLeft 3 it is half the animation
			// length, with 1 a quarter.
			Delay(teleportEffect.GetAnimation("Sparkle_White").length / (5 - livesLeft), new CallableAction(delegate ()
			{
				Play("TeleportIn");
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.kingTeleportIn, SoundPriority.NearbyObject(transform.position), this.sceneSounds);
				Delay(sprite.GetAnimation("TeleportIn").length, new CallableAction(delegate ()
				{
					currentState = State.LargeEnergyStart;
					canGetHit = true;
					mainCol.enabled = true;
					killZone.enabled = true;
					backDetector.gameObject.SetActive(false);
					forwardDetector.gameObject.SetActive(true);
					// The entrance counts as an attack without a charge, toward the forced charge
					// in ChooseNewAttack.
					noChargeAttackCounter += 1;
					// 0 starts the sword attack from the left point, 1 the sword attack from the
					// right point, 2 the large energy attack in place.
					if (selectSide == 0)
						SwordEnergyAttack(2);
					else if (selectSide == 1)
						SwordEnergyAttack(1);
					else if (selectSide == 2)
						SpawnEnergyAttack();
				}));
			}));
		});
	}

	/// <summary>
	/// Stage exit: hides the boss and glides the crown off to a throne point before handing control
	/// to the fight manager.
	/// </summary>
	public void TeleportOut()
	{
		this.mainCol.enabled = false;
		this.killZone.enabled = false;
		this.swordKillZone.enabled = false;
		this.forwardDetector.gameObject.SetActive(false);
		this.backDetector.gameObject.SetActive(false);

		this.Play("TeleportOut");
		SoundConfig.play(this.audioSources.GetIdle(), this.localSoundConfig.kingTeleportOut, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
		this.Delay(this.sprite.GetAnimation("TeleportOut").length, new CallableAction(delegate ()
		{
			// Heads for the left throne point when currently right of it, otherwise for the right
			// one.
			if (this.transform.position.x > this.thronePointLeft.position.x)
				this.crownTargetPosition = this.thronePointLeft.position;
			else
				this.crownTargetPosition = this.thronePointRight.position;

			this.crownMoving = true;
			this.crownMoveOffset = 0;
			this.onCrownArrival = new CallableAction(delegate ()
			{
				this.transform.position = this.crownTargetPosition;
				this.sprite.Play("Blank");
				this.TurnTo(Direction.Left);
				// After landing the boss is placed on the right throne point facing left,
				// whichever throne the crown flew to.
				this.transform.position = this.thronePointRight.position;
				// Lives 0 or 1 lead to stage three and any other count to stage two, so the first
				// bubble hit (3 to 2) gives stage two and the second (2 to 1) stage three.
				if (livesLeft >= 0 && livesLeft < 2)
					KingBossFightManager.manager.StartStageThree();
				else
					KingBossFightManager.manager.StartStageTwo();
			});
		}));
	}

	public void PrepareBubbleAttack(int position)
	{
		// Cancels pending steps and any running bubble checker before a fresh teleport is set up.
		StopAllCoroutines();
		if (Player.player)
        {
			Vector3 teleportTarget = new Vector3();
			Direction turnTarget = new Direction();
			float playerXPos = Player.player.transform.position.x;
            if (position == 1)
            {
				teleportTarget = this.GetBubbleTarget(1);
				turnTarget = Direction.Left;
				// Keeps the boss out of the player's face: with bubblePoint1 at x 5, the player at
				// x 4 and bubbleMargin 2, the gap is 1, so side 2 is used instead.
				if (teleportTarget.x - playerXPos < bubbleMargin)
                {
					teleportTarget = this.GetBubbleTarget(2);
					position = 2;
					turnTarget = Direction.Right;
                }
            }
			else if (position == 2)
            {
				teleportTarget = this.GetBubbleTarget(2);
				turnTarget = Direction.Right;
				if (playerXPos - teleportTarget.x < bubbleMargin)
				{
					teleportTarget = this.GetBubbleTarget(1);
					position = 1;
					turnTarget = Direction.Left;
				}
			}
			this.currentBubblePosition = position;
			// Uses the bubble form of TeleportTo, which checks IsPositionSafe on landing and may
			// switch sides again.
			TeleportTo(teleportTarget, turnTarget, true, position, new CallableAction(delegate ()
			{
				this.BubbleAttack();
				// The checker is started with the field, which TeleportTo may have changed while
				// retrying.
				StartCoroutine(BubblePlayerPositionChecker(currentBubblePosition));
			}));
		}
	}

	/// <summary>
	/// Returns the point for side 1 or 2; any other value logs an error and returns the zero
	/// vector.
	/// </summary>
	public Vector3 GetBubbleTarget(int pos)
    {
		Vector3 thingy = new Vector3();
		if (pos == 1)
			return this.bubblePoint1.position;
		else if (pos == 2)
			return this.bubblePoint2.position;

		Debug.LogError("Got invalid bubble position request");
		return thingy;
	}

	/// <summary>
	/// Side 1 is unsafe when the player is right of bubblePoint1 or within 2 units of it, side 2
	/// when the player is left of bubblePoint2 or within 2 units; without a player any side counts
	/// as safe.
	/// </summary>
	public bool IsPositionSafe(int position)
    {
        if (Player.player)
		{
			float playerXPos = Player.player.transform.position.x;
			Vector3 teleportTarget = new Vector3();
            if (position == 1)
            {
				teleportTarget = this.bubblePoint1.position;
				if (playerXPos > teleportTarget.x || Mathf.Abs(playerXPos - teleportTarget.x) < 2)
					return false;
            }
			else if (position == 2)
            {
				teleportTarget = this.bubblePoint2.position;
				if (playerXPos < teleportTarget.x || Mathf.Abs(playerXPos - teleportTarget.x) < 2)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Every 0.1 seconds, checks whether the player has passed the boss; if so, and no bubble sword
	/// strike is running, the bubble bursts and the attack restarts on the other side.
	/// </summary>
	public IEnumerator BubblePlayerPositionChecker(int position)
    {
        if (Player.player)
        {
			float playerXPos = Player.player.transform.position.x;
            if (position == 1)
            {
                if (playerXPos > this.transform.position.x && this.currentState != State.BubbleSwordAttack)
                {
					this.BurstBubble();
					this.forwardDetector.gameObject.SetActive(false);
					PrepareBubbleAttack(2);
				}
            }
			else if (position == 2)
            {
				if (playerXPos < this.transform.position.x && this.currentState != State.BubbleSwordAttack)
				{
					this.BurstBubble();
					this.forwardDetector.gameObject.SetActive(false);
					PrepareBubbleAttack(1);
				}
			}
			// Repeats by starting a new copy of itself after the wait; the chain ends when no
			// player exists or a StopAllCoroutines call cancels it.
			yield return new WaitForSeconds(0.1f);
            StartCoroutine(BubblePlayerPositionChecker(position));
        }
    }

	public void BubbleAttack()
	{
		this.currentState = State.BubbleStart;
		this.Play("KingBubbleAttackStart");
		this.canGetHit = true;

		Delay(this.sprite.GetAnimation("KingBubbleAttackStart").length, new CallableAction(delegate ()
		{
			// Skips the loop animation if a sword strike began during the start animation, so the
			// strike is not cut off.
			if (!this.sprite.IsPlaying("KingBubbleAttackTweenSword") && !this.sprite.IsPlaying("KingBubbleAttackSwordStrike"))
				this.Play("KingBubbleAttackLoop");
		}));
	}

	public void SpawnBubble()
	{
		this.currentState = State.BubbleActive;

		// Records BubbleActive, which makes back hits cost a life in HitByStaff.
		var bubble = (GameObject)Instantiate(this.bubblePrefab, this.bubbleSpawnPoint.position, this.bubbleSpawnPoint.rotation);
		SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.spawnBubble, SoundPriority.NearbyObject(transform.position), this.sceneSounds);
		// A negative x scale means the boss is mirrored, so the bubble is mirrored to match.
		if (this.transform.localScale.x < 0)
		{
			var bubbleScale = bubble.transform.localScale;
			float newScale = bubbleScale.x * -1;
			bubbleScale.x = newScale;
			bubble.transform.localScale = bubbleScale;
		}

		this.currentBubble = bubble.GetComponent<KingAntiEscapeBubble>();
		// Gives the bubble its home point and a link back to the boss.
		this.currentBubble.origin = this.bubbleHomePoint;
		this.currentBubble.king = this;
	}

	public void PlayerCaughtInBubbleSound()
    {
		SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.playerCaughtInBubble, SoundPriority.NearbyObject(transform.position), sceneSounds);
	}

	/// <summary>
	/// Switches to the sword phase; the strike animation only starts if no abort or loop animation
	/// replaced the tween meanwhile.
	/// </summary>
	public void BubbleSwordSlash()
	{
		this.currentState = State.BubbleSwordAttack;
		this.Play("KingBubbleAttackTweenSword");
		Delay(this.sprite.GetAnimation("KingBubbleAttackTweenSword").length, new CallableAction(delegate ()
		{
			if (!this.sprite.IsPlaying("KingBubbleAttackSwordTweenBubble") && !this.sprite.IsPlaying("KingBubbleAttackLoop"))
				this.Play("KingBubbleAttackSwordStrike");
		}));
	}

	public void BubbleSwordSlashDone()
	{
		Delay(0.2f, new CallableAction(delegate ()
		{
			// Uses exact position equality, which holds because TeleportTo snaps the boss onto the
			// bubble point; the next bubble attack is requested on the opposite side.
			if (this.transform.position == this.bubblePoint1.position)
				PrepareBubbleAttack(2);
			else if (this.transform.position == this.bubblePoint2.position)
				PrepareBubbleAttack(1);
			else
				Debug.LogError("King moved incorrectly, was at an invalid position");
		}));
	}

	/// <summary>
	/// Returns from the sword tween to the bubble loop unless a new sword tween or strike has
	/// started in the meantime.
	/// </summary>
	public void BubbleSwordAbort()
	{
		this.currentState = State.BubbleActive;
		this.Play("KingBubbleAttackSwordTweenBubble");
		Delay(this.sprite.GetAnimation("KingBubbleAttackSwordTweenBubble").length, new CallableAction(delegate ()
		{
			if (!this.sprite.IsPlaying("KingBubbleAttackTweenSword") && !this.sprite.IsPlaying("KingBubbleAttackSwordStrike"))
				this.Play("KingBubbleAttackLoop");
		}));
	}

	public void BurstBubble()
	{
		if (this.currentBubble)
			this.currentBubble.Burst();
	}

	public void SwordColliderOn()
	{
		swordKillZone.enabled = true;
	}

	public void SwordColliderOff()
	{
		swordKillZone.enabled = false;
	}

	public void PrepareCrownAttack()
	{
		this.TeleportOut();
	}

	/// <summary>
	/// Picks side 1 or 2 with equal chance.
	/// </summary>
	public void PrepareSwordEnergyAttack()
	{
		if (this.GetRandomBoolean())
		{
			PrepareSwordEnergyAttack(1);
		}
		else
		{
			PrepareSwordEnergyAttack(2);
		}
	}

	public void PrepareSwordEnergyAttack(int position)
	{
		if (position == 1)
        {
			// Side 1 teleports to the right sword point facing left and side 2 to the left point
			// facing right, then the attack starts on arrival.
			this.TeleportTo(energySwordPointRight.position, Direction.Left, new CallableAction(delegate ()
			{
				SwordEnergyAttack(position);
			}));
        }
		else if (position == 2)
		{
			this.TeleportTo(energySwordPointLeft.position, Direction.Right, new CallableAction(delegate ()
			{
				SwordEnergyAttack(position);
			}));
		}
	}

	public void SwordEnergyAttack(int position)
	{
		if (position == 1)
		{
			// Tells the fight manager to escalate more strongly at 1 life than at 2; at 3 lives no
			// escalation call is made.
			if (this.livesLeft <= 1)
            {
				KingBossFightManager.manager.KingEscalateLeft2();
			}
			else if (this.livesLeft <= 2)
            {
				KingBossFightManager.manager.KingEscalateLeft1();
			}

			this.currentState = State.EnergyAttack1Start;
		}
		else if (position == 2)
        {
			if (this.livesLeft <= 1)
			{
				KingBossFightManager.manager.KingEscalateRight2();
			}
			else if (this.livesLeft <= 2)
			{
				KingBossFightManager.manager.KingEscalateRight1();
			}
			this.currentState = State.EnergyAttack2Start;
		}
		
		// Leaves only the front detector on, so staff hits during the swing count as front hits
		// and are deflected.
		canGetHit = true;
		this.forwardDetector.gameObject.SetActive(true);
		this.backDetector.gameObject.SetActive(false);
		this.Play("SwordAttackQuick");
		// Plays the quick swing, idles for one second, then decides what follows.
		Delay(this.sprite.GetAnimation("SwordAttackQuick").length, new CallableAction(delegate ()
		{
			this.Play("KingIdle");
			Delay(1.0f, new CallableAction(delegate ()
			{
				this.SwordEnergyAttackDone();
			}));
		}));
	}

	public void SwordEnergyAttackDone()
	{
		// Incremented on every call, so the first finish sends the boss to the other side and the
		// second moves on to a new attack type.
		this.energySwordCounter += 1;
		// Escalation from SwordEnergyAttack is cleared each time an attack finishes.
		KingBossFightManager.manager.KingEscalationReset();
		// The released states are set only when EnergyAttackSpawn has fired; side 1 is followed by
		// side 2 and vice versa.
		if (this.currentState == State.EnergyAttack1Released)
        {
			if (this.energySwordCounter > 1)
            {
				this.energySwordCounter = 0;
				ChooseNewAttack(Attack.Sword);
            }
			else
            {
				this.PrepareSwordEnergyAttack(2);
			}
		}
		else if (this.currentState == State.EnergyAttack2Released)
        {
			if (this.energySwordCounter > 1)
			{
				this.energySwordCounter = 0;
				ChooseNewAttack(Attack.Sword);
			}
			else
			{
				this.PrepareSwordEnergyAttack(1);
			}
		}
	}

	/// <summary>
	/// Chooses an attack other than the previous one with a fair coin, unless more than two attacks
	/// have passed without a charge, which forces a charge.
	/// </summary>
	public void ChooseNewAttack(Attack previousAttack)
    {
		if (this.noChargeAttackCounter > 2)
        {
			this.PrepareChargeAttack();
			return;
        }
		// The count rises before choosing, including when the choice is itself a charge;
		// PrepareChargeAttack then zeroes it.
		this.noChargeAttackCounter += 1;
		bool getNextAttackX = this.GetRandomBoolean();
		switch (previousAttack)
        {
            // After a sword attack: large energy or charge; after a bonfire: sword or charge;
            // after a charge: sword or large energy.
            case Attack.Sword:
				if (getNextAttackX)
					this.PrepareLargeEnergyAttack();
				else
					this.PrepareChargeAttack();
				break;
			case Attack.Bonfire:
				if (getNextAttackX)
					this.PrepareSwordEnergyAttack();
				else
					this.PrepareChargeAttack();
				break;
			case Attack.Charge:
				if (getNextAttackX)
					this.PrepareSwordEnergyAttack();
				else
					this.PrepareLargeEnergyAttack();
				break;
        }
    }

	public void SwordHitGround()
    {
		SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.swordHitGround, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
	}

	/// <summary>
	/// Creates the sword energy projectile and points it toward the stop on the side it travels to.
	/// </summary>
	public void EnergyAttackSpawn()
	{
		this.currentEnergyAttack = (GameObject)Instantiate(this.energyAttackPrefab, this.energySpawnPoint.position, this.energySpawnPoint.rotation);
		this.currentEnergyAttack.name = this.energyAttackPrefab.name;

		var attack = this.currentEnergyAttack.GetComponent<KingEnergyAttack>();
		attack.SetSceneSounds(sceneSounds);

		// Projectile speed grows 10 percent per lost life: livesLeft 1 gives 1 + 0.1 * 2 = 1.2
		// times the prefab speed.
		float appliedSpeedIncrease = 1f + (0.1f * (3 - this.livesLeft));
		attack.moveSpeed = attack.moveSpeed * appliedSpeedIncrease;

		// Side 1 stops at the left stop; side 2 stops at the right stop and is mirrored on x so it
		// faces the other way.
		if (this.currentState == State.EnergyAttack1Start)
		{
			attack.stopTarget = this.energyAttackLeftStop;
			this.currentState = State.EnergyAttack1Released;
		}
		else if (this.currentState == State.EnergyAttack2Start)
		{
			this.currentState = State.EnergyAttack2Released;
			attack.stopTarget = this.energyAttackRightStop;
			float flipX = this.currentEnergyAttack.transform.localScale.x * -1;
			var flip = this.currentEnergyAttack.transform.localScale;
			flip.x = flipX;
			this.currentEnergyAttack.transform.localScale = flip;
		}
	}

	/// <summary>
	/// Handles a staff hit; Teleporting and the canGetHit flag block hits while the boss is moving
	/// or already reacting.
	/// </summary>
	public void HitByStaff(bool fromBack, Vector3 staffImpactPosition, Charge charge)
    {
		if (this.canGetHit && this.currentState != State.Teleporting)
		{
			this.canGetHit = false;
			// Front hits start or continue a deflection; canGetHit goes back to true so later
			// staff updates keep reaching DeflectStaffAttack.
			if (!fromBack)
            {
				this.backDetector.gameObject.SetActive(false);
				// Cancelling here freezes whatever step was pending; StopDeflecting resumes it
				// later by reading currentState.
				StopAllCoroutines();
				canGetHit = true;
				DeflectStaffAttack(staffImpactPosition, charge);
			}
            else
            {
				// A back hit during or right after a charge hurts the boss without costing a life
				// and then starts the bubble attack on side 1.
				if ((this.currentState == State.ChargingMoving || this.currentState == State.ChargingEnding))
				{
					if (this.currentState == State.ChargingMoving)
					{
						KingBossFightManager.manager.ChargeAttackFinnish();
						if (this.runningAttackLongSound)
							this.runningAttackLongSound.Stop();
						// Stops the run trail particles, since the charge ends here rather than in
						// ChargeAttackEnd.
						foreach (ParticleSystem particle in trailParticles)
							particle.enableEmission = false;
					}
					this.mainCol.enabled = true;
					this.killZone.enabled = true;
					this.kingRunningBlinkBlocker.SetActive(false);
					this.runningKillZone.enabled = false;
					this.backDetector.gameObject.SetActive(false);
					this.forwardDetector.gameObject.SetActive(false);
					StopAllCoroutines();
					SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.hitByStaffEffect, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
					this.Play("KingHurt");
					Delay(this.sprite.GetAnimation("KingHurt").length, new CallableAction(delegate ()
					{
						this.PrepareBubbleAttack(1);
					}));
				}
                else if (this.currentState == State.BubbleActive || this.currentState == State.BubbleSwordAttack)
                {
					this.swordKillZone.enabled = false;
					this.backDetector.gameObject.SetActive(false);
					this.forwardDetector.gameObject.SetActive(false);
					// The only place a life is lost: a back hit while the bubble is active or the
					// bubble sword is out.
					livesLeft -= 1;
					if (this.currentBubble)
						this.currentBubble.Burst();
					StopAllCoroutines();
					SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.hitByStaffEffect, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
					this.Play("KingHurt");
					Delay(this.sprite.GetAnimation("KingHurt").length, new CallableAction(delegate ()
					{
						// Reaching 2 lives triggers the second music; at 0 the boss dies,
						// otherwise it leaves the arena through TeleportOut.
						if (this.livesLeft == 2)
							this.level2MusicTrigger.Trig(false);
						if (this.livesLeft <= 0)
							this.Die();
						else
							this.PrepareCrownAttack();
					}));
				} 
				else
                {
					// Restores hit handling so an unexpected state does not leave the boss
					// unhittable.
					this.canGetHit = true;
					Debug.LogError(new StringBuilder("Ended up in an else that should not be possible, state is ").Append(this.currentState).Append(", fromBack is ").Append(fromBack).ToString());
                }
            }	
		}
	}

	/// <summary>
	/// Starts a deflection on the first hit and on later calls only refreshes the impact point and
	/// the charge the beam carries.
	/// </summary>
	public void DeflectStaffAttack(Vector3 staffImpactPosition, Charge charge)
	{
		this.MoveDeflectorForward();
		this.currentImpactPosition = staffImpactPosition;
		float direction = 0.2f;
		// Offsets the blast 0.2 units toward the boss side, reversed when the boss is mirrored.
		if (this.transform.localScale.x < 0)
			direction = -0.2f;
		this.impactBlast.transform.position = new Vector3(staffImpactPosition.x - direction, staffImpactPosition.y + 0.1f, staffImpactPosition.z - 0.15f);

		this.currentStaffCharge = charge;
		if (!this.beamUpdate)
        {
			this.Play("DeflectStart");
			this.impactBlast.PlayDefault();
			this.blockSoundSource = audioSources.GetIdle();
			SoundConfig.play(this.blockSoundSource, this.localSoundConfig.blockStaffFullSound, SoundPriority.NearbyObject(transform.position), this.sceneSounds);
		}
		// Turns on the per-frame beam in Update, which runs until StopDeflecting or the large
		// energy wait ends it.
		beamUpdate = true;
	}

	public void UpdateStaffPosition(Vector3 staffImpactPosition)
    {
		this.currentImpactPosition = staffImpactPosition;
	}

	/// <summary>
	/// Ends a deflection and then resumes the phase that was interrupted; it does nothing while the
	/// end animation is already playing, so repeat calls are ignored.
	/// </summary>
	public void StopDeflecting()
    {
		if (!this.sprite.IsPlaying("DeflectEnd"))
		{
			this.elecSprite.SetDefaultSprite();
			this.beamUpdate = false;
			ResetDeflector();
			// Puts the beam angle back to -35 only after 0.9 seconds; Update no longer moves it
			// because beamUpdate is cleared first.
			StartCoroutine(this.ResetBeamAngle());
			this.ResetBeam();
			this.impactBlast.Stop();
			this.impactBlast.Play("Impact7DeflectEnd");
			if (this.blockSoundSource) this.blockSoundSource.Stop();
			this.Play("DeflectEnd");
			this.Delay(this.sprite.GetAnimation("DeflectEnd").length, new CallableAction(delegate ()
			{
				// Resume table: a start phase reruns the sword attack, a released phase finishes
				// it, a charge restarts the charge coroutine, bubble phases restore the back
				// detector and loop, and large energy phases go back to the bonfire loop.
				if (this.currentState == State.EnergyAttack1Start || this.currentState == State.EnergyAttack2Start)
				{
					if (this.currentState == State.EnergyAttack1Start)
						this.SwordEnergyAttack(1);
					else if (this.currentState == State.EnergyAttack2Start)
						this.SwordEnergyAttack(2);
				}
				else if (this.currentState == State.EnergyAttack1Released || this.currentState == State.EnergyAttack2Released)
					this.SwordEnergyAttackDone();
				else if (this.currentState == State.ChargingMoving)
					this.StartCoroutine(this.ChargeAttack());
				else if (this.currentState == State.BubbleStart)
                {
					this.backDetector.gameObject.SetActive(true);
					this.BubbleAttack();
				}
				else if (this.currentState == State.BubbleActive)
                {
					this.backDetector.gameObject.SetActive(true);
					this.Play("KingBubbleAttackLoop");
					this.StartCoroutine(BubblePlayerPositionChecker(currentBubblePosition));
				}
                else if (this.currentState == State.BubbleSwordAttack)
                {
					this.backDetector.gameObject.SetActive(true);
					this.BubbleSwordSlash();
                }
                else if (this.currentState == State.LargeEnergyStart)
					this.EnergyAttackDone();
                else if (this.currentState == State.LargeEnergySpawned)
                {
					Play("KingBonfireAttackLoop");
                }
			}));
		}
	}

	/// <summary>
	/// Zeroes the no-charge counter, then picks side 1 or 2 at random.
	/// </summary>
	public void PrepareChargeAttack()
	{
		this.noChargeAttackCounter = 0;
		if (this.GetRandomBoolean())
			this.PrepareChargeAttack(1);
		else
			this.PrepareChargeAttack(2);
	}

	public void PrepareChargeAttack(int position)
	{
		KingBossFightManager.manager.ChargeAttackStart();

		Vector3 teleportTarget = new Vector3();
		Direction turnTarget = default(Direction);
		// Side 1 teleports to the right sword point and charges to the left end; side 2 does the
		// reverse.
		if (position == 1)
		{
			teleportTarget = this.energySwordPointRight.position;
			this.currentChargeTarget = this.teleChargeLeftEndPoint.position;
			turnTarget = Direction.Left;
		}

		else if (position == 2)
		{
			teleportTarget = this.energySwordPointLeft.position;
			this.currentChargeTarget = this.teleChargeRightEndPoint.position;
			turnTarget = Direction.Right;
		}

		this.TeleportTo(teleportTarget, turnTarget, new CallableAction(delegate ()
		{
			// Clears leftover coroutines so only this charge run is active.
			StopAllCoroutines();
			sprite.Stop();
			this.Play("KingRunAttackStart");
			Delay(this.sprite.GetAnimation("KingRunAttackStart").length, new CallableAction(delegate ()
			{
				this.Play("KingRunAttack");
				// During the run only the back detector is live and the running kill zone replaces
				// the normal one.
				this.forwardDetector.gameObject.SetActive(false);
				this.backDetector.gameObject.SetActive(true);
				this.mainCol.enabled = false;
				this.kingRunningBlinkBlocker.SetActive(true);

				this.runningKillZone.enabled = true;
				this.killZone.enabled = false;
				this.currentState = State.ChargingMoving;
				this.StartCoroutine(ChargeAttack());

				foreach (ParticleSystem particle in trailParticles)
					particle.enableEmission = true;
			}));
		}));
	}

	/// <summary>
	/// Moves one step toward the charge end, then waits chargeStepTime and repeats until the target
	/// is reached.
	/// </summary>
	public IEnumerator ChargeAttack()
	{
		// Speed is (s - s/2 * lives/3) / 2: with s 0.1 and livesLeft 3 the step is 0.025 units,
		// with livesLeft 1 it is about 0.042.
		float currentSpeed = (this.teleChargeSpeed - (this.teleChargeSpeed / 2) * (this.livesLeft / 3f)) / 2;
		this.transform.position = Vector3.MoveTowards(this.transform.position, this.currentChargeTarget, currentSpeed);
		// MoveTowards lands exactly on the target when the step is large enough, so the equality
		// check ends the run.
		if (this.transform.position == this.currentChargeTarget)
		{
			yield return new WaitForFixedUpdate();
			ChargeAttackEnd();
		}
		else
		{
			yield return new WaitForSeconds(this.chargeStepTime);
			StartCoroutine(ChargeAttack());
		}
	}

	public void ChargeAttackEnd()
	{
		this.currentState = State.ChargingEnding;

		// The long run sound fades out rather than stopping abruptly.
		if (this.runningAttackLongSound)
			SoundConfig.fade_out(gameObject, runningAttackLongSound);

		this.forwardDetector.gameObject.SetActive(false);
		this.backDetector.gameObject.SetActive(true);
		this.mainCol.enabled = true;
		// The boss stands stuck and can be hit from behind in ChargingEnding, which leads to the
		// hurt path in HitByStaff.
		this.canGetHit = true;
		this.killZone.enabled = true;

		this.kingRunningBlinkBlocker.SetActive(false);

		KingBossFightManager.manager.ChargeAttackFinnish();
		foreach (ParticleSystem particle in trailParticles)
			particle.enableEmission = false;

		// The stuck animation depends on lives: 3, 2 and 1 pick levels 1, 2 and 3.
		var attack = string.Empty;
		if (livesLeft == 3)
			attack = "KingRunAttackStuckLevel1";

		else if (livesLeft == 2)
			attack = "KingRunAttackStuckLevel2";

		else if (livesLeft == 1)
			attack = "KingRunAttackStuckLevel3";

		this.Play(attack);
		var animationLenght = this.sprite.GetAnimation(attack).length;
		this.Delay(animationLenght, new CallableAction(delegate ()
		{
			this.runningKillZone.enabled = false;
			// After the stuck animation the next attack is chosen with charge as the previous one.
			ChooseNewAttack(Attack.Charge);
		}));
	}

	/// <summary>
	/// Teleports to the bonfire point facing left before starting the large energy attack.
	/// </summary>
	public void PrepareLargeEnergyAttack()
	{
		this.TeleportTo(this.bonfirePoint.position, Direction.Left, new CallableAction(delegate ()
		{
			this.SpawnEnergyAttack();
		}));
	}

	public void SpawnEnergyAttack()
	{
		// Records LargeEnergyStart so a deflection during the start animation resumes into
		// EnergyAttackDone.
		this.currentState = State.LargeEnergyStart;
		KingBossFightManager.manager.LargeEnergyAttackStart();
		this.Play("KingBonfireStart");
		Delay(this.sprite.GetAnimation("KingBonfireStart").length, new CallableAction(delegate ()
		{
			this.EnergyAttackDone();
		}));
	}

	public void EnergyAttackDone()
	{
		Play("KingBonfireAttackLoop");
		currentState = State.LargeEnergySpawned;
		wait = true;
		// Uses the Update timer, not Delay, so deflections cannot cancel the wait.
		targetWaitTime = Time.time + largeEnergyAttackWaveDelay * 2 + extraWaitAfterLargeEnergy;
		afterWaitFunction = new CallableAction(delegate ()
		{
			// Hides the boss's colliders before moving on to the next attack.
			forwardDetector.gameObject.SetActive(false);
			backDetector.gameObject.SetActive(false);
			mainCol.enabled = false;

			ChooseNewAttack(Attack.Bonfire);
		});
	}

	/// <summary>
	/// Plain teleport without the bubble safety check.
	/// </summary>
	public void TeleportTo(Vector3 position, Direction endDirection, ICallable f)
	{
		TeleportTo(position, endDirection, false, 0, f);
	}
	/// <summary>
	/// Teleport: fade out, glide the crown to the target, sparkle, fade in, then enable collisions
	/// and call the given callable; with bubbleSpecialTeleport, an unsafe landing sends the crown
	/// to the other bubble point instead.
	/// </summary>
	public void TeleportTo(Vector3 position, Direction endDirection, bool bubbleSpecialTeleport, int bubblePosition, ICallable f)
	{
        this.teleportTurnToTarget = endDirection;
		this.canGetHit = false;
		// Teleporting makes HitByStaff ignore hits for the whole move.
		this.currentState = State.Teleporting;
		this.killZone.enabled = false;
		this.mainCol.enabled = false;
		forwardDetector.gameObject.SetActive(false);
		backDetector.gameObject.SetActive(false);
		this.Play("TeleportOut");
		SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.kingTeleportOut, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
		Delay(this.sprite.GetAnimation("TeleportOut").length, new CallableAction(delegate ()
		{
			Play("CrownRotating");
			this.onCrownArrival = new CallableAction(delegate ()
			{
				// Lands normally unless this is a bubble teleport and the side has become unsafe.
				if (!(bubbleSpecialTeleport && !IsPositionSafe(bubblePosition)))
				{
					this.transform.position = this.crownTargetPosition;
					this.crownSpeedMultiplier = 1;
					this.TurnTo(this.teleportTurnToTarget);
					this.teleportEffect.Play("Sparkle_White");
                    // Same sparkle wait scaling as the entrance: divided by 2 at 3 lives, by 4 at
                    // 1.
                    Delay(this.teleportEffect.GetAnimation("Sparkle_White").length / (5 - this.livesLeft), new CallableAction(delegate ()
					{
						this.Play("TeleportIn");
						SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.kingTeleportIn, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
						// The extra 0.1 seconds lets TeleportIn finish before colliders and both
						// detectors turn on.
						Delay(this.sprite.GetAnimation("TeleportIn").length + 0.1f, new CallableAction(delegate ()
						{
							this.canGetHit = true;
							this.mainCol.enabled = true;
							this.killZone.enabled = true;
							this.forwardDetector.gameObject.SetActive(true);
							this.backDetector.gameObject.SetActive(true);
							f.Call(new object[0]);
						}));
					}));
				}
				else
				{
					// Each unsafe landing speeds the crown by 0.2 and flips to the other bubble
					// side, and the glide continues with this same arrival callback, so the check
					// repeats there.
					this.crownSpeedMultiplier += .2f;
					if (bubblePosition == 1)
                    {
						// This changes the captured parameter, so the next arrival check in this
						// closure tests the new side.
						bubblePosition = 2;
						this.currentBubblePosition = bubblePosition;
						this.teleportTurnToTarget = Direction.Right;
                    }		
                    else if (bubblePosition == 2)
                    {
						bubblePosition = 1;
						this.currentBubblePosition = bubblePosition;
						this.teleportTurnToTarget = Direction.Left;
					}		
					this.crownTargetPosition = GetBubbleTarget(bubblePosition);
					this.crownMoving = true;
				}
			});
			// Only glides when the target is more than 0.1 units away; otherwise arrival runs at
			// once in place.
			if (Vector3.Distance(this.transform.position, position) > 0.1f)
			{
				this.crownTargetPosition = position;
				this.crownMoving = true;

				// When the boss will turn on arrival, the glide target is offset by 1.736865
				// units, with the sign set by the current facing.
				if (NeedToTurn(endDirection))
				{
					if (this.transform.localScale.x > 0)
						this.crownMoveOffset = -1.736865f;
					else if (this.transform.localScale.x < 0)
						this.crownMoveOffset = 1.736865f;
				}
				else
				{
					this.crownMoveOffset = 0;
				}
			}
			else
			{
				this.onCrownArrival.Call(new object[0]);
			}
		}));
    }

	/// <summary>
	/// Turns by negating the x scale, only when NeedToTurn says the facing differs.
	/// </summary>
	public void TurnTo(Direction dir)
    {
		if (this.NeedToTurn(dir))
        {
			float flipX = this.transform.localScale.x * -1;
			var flip = this.transform.localScale;
			flip.x = flipX;
			this.transform.localScale = flip;
		}
	}

	public bool NeedToTurn(Direction dir)
    {
		// A positive x scale means facing left and a negative one means facing right; a zero scale
		// never turns.
		return (this.transform.localScale.x > 0 && dir == Direction.Right) || (this.transform.localScale.x < 0  && dir == Direction.Left);
    }

	/// <summary>
	/// Runs the callable after a delay as a coroutine, so StopAllCoroutines cancels it.
	/// </summary>
	public void Delay(float waitFor, ICallable f)
    {
		StartCoroutine(Waiter(waitFor, f));
    }

	public IEnumerator Waiter(float waitFor, ICallable f)
	{
		yield return new WaitForSeconds(waitFor);
		f.Call(new object[0]);
	}

	public bool GetRandomBoolean()
    {
		// Next(0, 2) returns 0 or 1, so true and false are equally likely.
		int i = this.rand.Next(0, 2);
		if (i == 0) return true;
		return false;
    }

	public IEnumerator ResetBeamAngle()
    {
		yield return new WaitForSeconds(0.9f);
		this.beamUpdate = false;
		currentDeflectAngle = -35;
		float z = currentDeflectAngle;
		Vector3 angles = staffOriginPoint.eulerAngles;
		angles.z = z;
		staffOriginPoint.eulerAngles = angles;
	}

	/// <summary>
	/// Destroys the beam and its end marker if present; both are recreated by FakeStaffRay on the
	/// next deflection.
	/// </summary>
	public void ResetBeam()
	{
		if (this.currentStaffBeam)
			Object.Destroy(this.currentStaffBeam.gameObject);

		if (this.currentStaffMurderPoint)
			Object.Destroy(this.currentStaffMurderPoint);
	}

	/// <summary>
	/// Per-frame deflection beam: rotates the staff origin to the current angle, mirrors it with
	/// the boss, places it on the impact point and casts along its local left.
	/// </summary>
	public void FakeStaffRay()
	{
		float z = currentDeflectAngle;
		Vector3 angles = staffOriginPoint.eulerAngles;
		angles.z = z;
		staffOriginPoint.eulerAngles = angles;

		// Rises 45 degrees per second while at or below -0.3, so from -35 it takes about 0.77
		// seconds to stop near zero.
		if (currentDeflectAngle <= -0.3f)
			currentDeflectAngle += (45f * Time.deltaTime);

		// A y rotation of 180 flips the beam to match a mirrored boss.
		if (this.transform.localScale.x < 0)
        {
			float y = 180;
			Vector3 tempAngles = staffOriginPoint.eulerAngles;
			tempAngles.y = y;
			staffOriginPoint.eulerAngles = tempAngles;
		}
        else
        {
			float y = 0;
			Vector3 tempAngles = staffOriginPoint.eulerAngles;
			tempAngles.y = y;
			staffOriginPoint.eulerAngles = tempAngles;
		}

		staffOriginPoint.position = currentImpactPosition;
		var startPos = staffOriginPoint.position;
		var direction = staffOriginPoint.TransformDirection(Vector3.left);
		var hit = new RaycastHit();


		// The first frame creates the beam object; later frames re-cast it with the current
		// direction and charge.
		if (this.currentStaffBeam)
		{
			this.currentStaffBeam.Raycast(this.transform.localScale, startPos, direction, ref hit, currentStaffCharge, 4865);
		}
		else
		{
			currentStaffBeam = StaffBeam.CreateBeam(this.transform, this.transform.localScale, startPos, direction, ref hit, currentStaffCharge);
		}

		// The end marker is created once, parented to the staff origin, and moved to the hit point
		// each frame the cast succeeds.
		if (this.currentStaffBeam.raycastFail == false)
		{
			if (!this.currentStaffMurderPoint)
			{
				currentStaffMurderPoint = (GameObject)Instantiate(this.staffMurderBeamPrefab, this.transform.position, this.transform.rotation);
				currentStaffMurderPoint.layer = 11;
				currentStaffMurderPoint.transform.localScale = new Vector3(0.5f, 0.5f, 1);
				currentStaffMurderPoint.transform.parent = staffOriginPoint;
			}
			currentStaffMurderPoint.transform.position = hit.point;
			Debug.DrawLine(startPos, hit.point, Color.green, 0.05f);
		}
	}

	public void Shout()
    {
		SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.kingShout, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
	}

	public void HurtShout()
    {
		SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.hitByStaffShout, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
	}

	public void HurtEffectSound()
    {
		SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.hitByStaffEffect, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
	}

	public void RunAttackSoundStart()
    {
		this.runningAttackLongSound = audioSources.GetIdle();
		SoundConfig.play(runningAttackLongSound, this.localSoundConfig.runAttackLongEffect, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
	}
	/// <summary>
	/// Plays the main animation and, when one exists, the matching overlay named with a "-Elec"
	/// suffix, such as "DeflectStart-Elec".
	/// </summary>
	public void Play(string name)
	{
		this.sprite.Play(name);

		// Try to play electro effect if there's one
		string elecAnim = name + "-Elec";
		exSpriteAnimState anim = this.elecSprite.GetAnimation(elecAnim);
		if (anim != null)
			this.elecSprite.Play(elecAnim);
	}

	/// <summary>
	/// Turns off every collider and detector, plays the death animation and sound, and stops the
	/// ambience.
	/// </summary>
	public void Die()
	{
		KingBossFightManager.manager.KingDead();
		this.backDetector.gameObject.SetActive(false);
		this.forwardDetector.gameObject.SetActive(false);
		this.swordKillZone.enabled = false;
		this.runningKillZone.enabled = false;
		this.mainCol.enabled = false;
		this.killZone.enabled = false;
		this.Play("Death");

		this.dyingAudioSource = audioSources.GetIdle();
		SoundConfig.play(dyingAudioSource, this.localSoundConfig.kingDeath, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
		this.ambienceStopper.Trig(false);
	}

	public void CrownOnGround()
	{
		crownDeadCollider.SetActive(true);
	}

	/// <summary>
	/// Plays the teleport-in animation, then moves the boss to its start position and runs the
	/// normal death.
	/// </summary>
	public void QuickDeath()
	{
		this.Play("TeleportIn");
		SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.kingTeleportIn, SoundPriority.NearbyObject(this.transform.position), this.sceneSounds);
		Delay(this.sprite.GetAnimation("TeleportIn").length, new CallableAction(delegate ()
		{
			this.transform.position = this.origPosition;
			this.Die();
		}));
	}

	/// <summary>
	/// Wraps a parameterless delegate so it can be passed wherever an ICallable is expected; Call
	/// ignores its arguments and returns null.
	/// </summary>
	class CallableAction : ICallable
	{
		readonly Action action;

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
	/// Previous attack kind passed to ChooseNewAttack, which never picks the same kind again.
	/// </summary>
	[Serializable]
	public enum Attack
	{
		Sword = 0,
		Charge = 1,
		Bonfire = 2,
	}

	[Serializable]
	public enum Direction
	{
		Left = 0,
		Right = 1,
	}

	/// <summary>
	/// Phases stored in currentState; numbered Start and Released values tell the two sword energy
	/// sides apart.
	/// </summary>
	[Serializable]
	public enum State
	{
		ChargingMoving = 0,
		ChargingEnding = 1,
		EnergyAttack1Start = 2,
		EnergyAttack1Spawned = 3,
		EnergyAttack1Released = 4,
		EnergyAttack2Start = 5,
		EnergyAttack2Released = 6,
		BubbleStart = 7,
		BubbleActive = 8,
		BubbleSwordAttack = 9,
		Teleporting = 10,
		Reset = 11,
		LargeEnergyStart = 12,
		LargeEnergySpawned = 13,
	}
}
