/*
 * Runs a flying boss fight as a per-frame state machine driven by flags and timed callbacks.
 * FixedUpdate reads the flags to choose between chasing and attacking the player, or flying to a
 * waypoint for a scripted attack. Delay queues callbacks as coroutines, which set the next flag
 * when they fire. A heart hit starts a chain of steps: lightning, a crash landing, eggs, a beam,
 * and then back to chasing. After the last life, it starts a two-phase death flight instead. Reset
 * and the scene callbacks put every flag, object and animation back to the pre-fight state, unless
 * the saved game marks the boss as beaten.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Pharadeus : SceneBehaviour
{
	public Color redColor;
	public Color blueColor;
	public float pharadeusSpeed = 5.0f;
	private float oldSpeed = 5.0f;
	/// <summary>
	/// Seconds between a heart hit and the lightning strike. HeartHit, LightningTimer and Die all
	/// wait this long.
	/// </summary>
	public float delayTilLightning;
	public exSpriteAnimation electricityFront;
	public exSpriteAnimation electricityBack;
	public ParticleSystem onHitSmoke;
	public GameObject lightning;
	public GameObject shockWave;
	public GameObject shockWaveUnder;
	public PharadeusEgg eggBomb;
	public GameObject beamPrefab;
	public ColorFader[] chargeGlows;
	public Renderer[] blackLightningRenderers;
	public Renderer[] lightningDecals;
	public Animation mainBodyAnim;
	public Transform mainBodyTrans;
	public Transform beakPoint;
	public Transform eggSpawnPoint;
	public GameObject blinkTarget;
	public Transform landingDustPoint;
	public PharadeusWingController wings;
	public GameObject heart;
	public GameObject[] cageParts;
	public GameObject chestWallFront;
	public GameObject chestWallBack;
	public GameObject chestRoof;
	public GameObject chestFloor;
	public Transform startPoint;
	public GameObject sonicStartPoint;
	public GameObject deathPoint;
	public GameObject eggPoint;
	public GameObject beamPoint;
	public AmbienceTrigger faradeusAmbStart;
	public AmbienceTrigger faradeusAmbLoop;
	public AmbienceTrigger faradeusAmbVictory;
	public ParticleSystem[] dustBeneathPlatforms;
	public exSpriteAnimation[] leavesThatFall;
	public GameObject landingDustPrefab;
	public GameObject entryGate;
	public GameObject exitGate;
	public GameObject internalKillZone;
	public GameObject startBarrier;
	public GameObject sonicKillZone;
	public PharadeusDestructibleFromEgg[] platforms;
	/// <summary>
	/// Seconds between reaching the start point at the end of the death flight and FinalHitGround.
	/// </summary>
	public float delayBeforeFinalHitGround = 0.4f;
	private FaradeusSounds localSoundConfig;
	private SceneSounds sceneSounds;
	private AudioSourcePool audioSources;
	private PharDirection currentDirection;
	private GameObject chestWallClosestPlayer;
	private GameObject chestWallAwayPlayer;
	public PharadeusPingPongFade[] beatingHearts;
	/// <summary>
	/// Hits left before the fatal one. It starts at 3, and a hit only dies when this is already 0,
	/// so the fourth hit kills.
	/// </summary>
	private int livesLeft = 3;
	private bool canBeDamaged;
	private bool bossActive;
	private bool sonicKillBoomInProgress;
	private bool beamAttackInProgress;
	private bool getRidOfPlayerInProgress;
	private bool dropPlayerInProgress;
	private bool eggAttackInProgress;
	private bool dyingPhase1;
	private bool dyingPhase2;
	/// <summary>
	/// When true, Waiter drops every callback not marked important. Reset sets it and
	/// StartBossFight clears it.
	/// </summary>
	private bool delayBlocked;
	/// <summary>
	/// When true, MoveTowards2D replays the last stored movement closure instead of aiming at a new
	/// target.
	/// </summary>
	private bool lockForwardMotion;
	private bool wasInside;
	/// <summary>
	/// Gates the chase-and-melee branch of FixedUpdate. Each melee attack, turn and scripted attack
	/// clears it until its callback restores it.
	/// </summary>
	private bool normalFlightPossible;
	/// <summary>
	/// Seconds the player has spent in a row inside the chest. Past 3.5 the boss idles, and past 4
	/// it flies up to shed the player.
	/// </summary>
	private float isInsideTimer;
	private bool bossDisabled;
	private GameObject activeKillBoom;
	private GameObject activeSideBoom;
	private GameObject landingDust;
	private Boo.Lang.List<PharadeusEgg> eggList;
	private GameObject beam;
	/// <summary>
	/// Last movement closure built by MoveTowards2D. It is replayed while lockForwardMotion is set,
	/// and Reset swaps in an empty one.
	/// </summary>
	private Boo.Lang.ICallable previousMoveFunction;
	private float originalHeartRate;

	[System.NonSerialized]
	public static Pharadeus boss; // only one per scene

	public void Awake()
	{
		audioSources = GetComponent<AudioSourcePool>();
		localSoundConfig = SoundConfig.config.faradeus;

		// Reads the first heart's fade speed as the base heart rate, so beatingHearts must not be
		// empty. This must come before Reset, which applies this rate.
		originalHeartRate = beatingHearts[0].fadeSpeed;
		boss = this;
		blinkTarget.SetActive(false);
		sonicKillZone.SetActive(false);

		eggList = new Boo.Lang.List<PharadeusEgg>();

		chestWallClosestPlayer = chestWallFront;
		chestWallAwayPlayer = chestWallBack;

		foreach (ColorFader chargeGlow in chargeGlows)
			chargeGlow.Reset();
		Reset();
	}

	public void OnDestroy()
	{
		if (boss == this)
			boss = null;
	}

	public void Start()
	{
		// Fetched from the scene root. Every sound call passes it along.
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}

	public void StartBossFight()
	{
		if (!bossDisabled)
		{
			BlockChest();
			// Clearing the block before queuing the callback below lets it fire. Until now, Reset
			// had left callbacks blocked.
			delayBlocked = false;
			faradeusAmbLoop.Trig();
			mainBodyAnim.Play("Awake");
			mainBodyAnim.CrossFadeQueued("take off", 0.05f);
			// Waits for the wake-up and take-off clips to finish before allowing flight and
			// damage, and before showing the blink target.
			Delay(mainBodyAnim["Awake"].length + mainBodyAnim["take off"].length, new Callback(() =>
			{
				startBarrier.SetActive(false);
				mainBodyAnim.CrossFadeQueued("idle", 0.1f);
				normalFlightPossible = true;
				canBeDamaged = true;
				bossActive = true;
				blinkTarget.SetActive(true);
			}));
		}
	}

	public void StartScream()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.startScreamSound, SoundPriority.Default, sceneSounds);
	}

	public void StartClankSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.startClankSound, SoundPriority.Default, sceneSounds);
	}

	/// <summary>
	/// Returns the boss to its pre-fight state. StopAllCoroutines cancels every pending Delay, and
	/// delayBlocked drops any that still fire, until StartBossFight clears it.
	/// </summary>
	public void Reset()
	{
		SetHeartRate(originalHeartRate);
		heart.SetActive(false);
		blinkTarget.SetActive(false);
		foreach (ColorFader chargeGlow in chargeGlows)
			chargeGlow.Reset();
		isInsideTimer = 0;
		if (beam) Destroy(beam);
		if (activeKillBoom) Destroy(activeKillBoom);
		if (activeSideBoom) Destroy(activeSideBoom);
		if (landingDust) Destroy(landingDust);

		dyingPhase1 = false;
		dyingPhase2 = false;
		delayBlocked = true;
		normalFlightPossible = false;
		StopAllCoroutines();
		lockForwardMotion = false;
		sonicKillBoomInProgress = false;
		dropPlayerInProgress = false;
		// Restores the full count of 3 lives.
		livesLeft = 3;
		canBeDamaged = false;
		beamAttackInProgress = false;
		bossActive = false;
		foreach (Renderer rend in blackLightningRenderers.Concat(lightningDecals))
			rend.enabled = false;

		ResetEggs();
		ResetAnimations();
		ResetTransforms();
		ResetKillZones();
		// An empty closure, so a locked MoveTowards2D after a reset moves nothing.
		previousMoveFunction = new Callback(() =>
		{
		});
	}

	public void ResetEggs()
	{
		// Finds eggs in the whole scene, not just the ones in eggList, so stray eggs are removed
		// too.
		foreach (PharadeusEgg deleteEgg in FindObjectsOfType(typeof(PharadeusEgg)))
			Destroy(deleteEgg.gameObject);
		eggAttackInProgress = false;
	}

	public void ResetAnimations()
	{
		if (CameraController.controller)
			CameraController.controller.cam.animation.Stop();
		mainBodyAnim.Play("AwakeFirstFrame");
		wings.WingsPreAwakePosition();
		animation.Stop();

		// Rewinding and then sampling poses the object at the start of its animations at once,
		// rather than on the next update.
		animation.Rewind();
		animation.Sample();
		onHitSmoke.Stop();

		wings.ResetAllClaws();
		electricityFront.gameObject.SetActive(false);
		electricityBack.gameObject.SetActive(false);

		entryGate.animation.Play("PharadeusEntryReset");
		exitGate.animation.Play("PharadeusExitGateReset");
	}

	public void ResetTransforms()
	{
		transform.position = startPoint.position;
		mainBodyTrans.rotation = startPoint.rotation;
		currentDirection = PharDirection.Right;
		chestWallClosestPlayer = chestWallFront;
		chestWallAwayPlayer = chestWallBack;

		foreach (GameObject cagePart in cageParts)
			cagePart.SetActive(true);
		startBarrier.SetActive(true);
	}

	public void ResetKillZones()
	{
		internalKillZone.SetActive(false);
		sonicKillZone.SetActive(false);
	}

	public void FixedUpdate()
	{
		// Runs nothing while the boss is inactive. The death phases run first, and attacks only
		// run while neither death phase is active.
		if (bossActive)
		{
			if (dyingPhase1)
			{
				TurnTowards(startPoint.gameObject);
				transform.position = Vector3.MoveTowards(transform.position, deathPoint.transform.position, pharadeusSpeed * Time.deltaTime);
				// Within 1 unit of the death point, it switches to the death clip. Halfway through
				// that clip, it starts falling back to the start point.
				if (Vector3.Distance(transform.position, deathPoint.transform.position) < 1)
				{
					dyingPhase1 = false;
					mainBodyAnim.CrossFade("death", 0.25f);
					Delay(mainBodyAnim["death"].length / 2, new Callback(() =>
					{
						dyingPhase2 = true;
					}));
				}
			}

			if (dyingPhase2)
			{
				// Falls back toward the start point 1.2 times faster than normal flight. At speed
				// 5 and a 0.02 s step, that is 0.12 units per step.
				transform.position = Vector3.MoveTowards(transform.position, startPoint.transform.position, pharadeusSpeed * Time.deltaTime * 1.2f);
				if (Vector3.Distance(transform.position, startPoint.transform.position) < 0.5f)
				{
					HitGroundWhileDying();
					bossActive = false;

					// Since we're done, open up all the gates!
					SoundConfig.play(audioSources.GetIdle(), localSoundConfig.barriersOpen, SoundPriority.Default, sceneSounds);
					entryGate.animation.Play("PharadeusEntryOpen");
					exitGate.animation.Play("PharadeusExitGateOpen");
					SetHeartRate(0);
					faradeusAmbStart.TrigStop(false);
					faradeusAmbVictory.Trig();
					// Saves the defeat, so OnSceneInit shows the dead pose on later loads.
					// bossDisabled also stops OnSceneExit from resetting.
					SavedGame.SaveBossDefeat(Boss.Faradeus);
					bossDisabled = true;
				}
			}

			if (Player.player && !dyingPhase1 && !dyingPhase2)
			{
				if (sonicKillBoomInProgress || eggAttackInProgress || beamAttackInProgress || dropPlayerInProgress || getRidOfPlayerInProgress)
				{
					// Picks one waypoint in a fixed order when several flags are set: sonic start,
					// then egg point, then beam point, then the shedding point. An attack fires
					// only within 1 unit of its waypoint. Until then, the boss flies toward it 0.7
					// units above.
					Transform tempTransform = null;
					if (sonicKillBoomInProgress)
						tempTransform = sonicStartPoint.transform;
					else if (eggAttackInProgress)
						tempTransform = eggPoint.transform;
					else if (beamAttackInProgress)
						tempTransform = beamPoint.transform;
					else if (getRidOfPlayerInProgress)
					{
						tempTransform = eggPoint.transform;

						// Shedding stops as soon as the player leaves the chest, and normal flight
						// resumes.
						if (!IsPlayerInside())
						{
							getRidOfPlayerInProgress = false;
							normalFlightPossible = true;
						}
					}

					if (Vector3.Distance(transform.position, tempTransform.position) < 1)
					{
						if (sonicKillBoomInProgress)
							SonicKillBoom();
						if (getRidOfPlayerInProgress)
							LayPlayer();
						if (eggAttackInProgress)
							LayEgg(3 - livesLeft);
						if (beamAttackInProgress)
							BeamAttack();
					}
					else
						MoveTowards2D(tempTransform, 0.7f);
				}
				else if (normalFlightPossible)
				{
					float distanceToPlayer = GetXDistanceToPlayer();
					bool isInsideBool = IsPlayerInside();
					UpdateChestCavity(isInsideBool);

					if (isInsideBool)
					{
						isInsideTimer += Time.deltaTime;
						// After 4 seconds inside, the boss turns toward the sonic start point if
						// needed and waits 0.6 s for that. It then flies up only if the player is
						// still inside.
						if (isInsideTimer > 4)
						{
							normalFlightPossible = false;
							float waitFor = 0;

							if (TurnTowards(sonicStartPoint))
								waitFor = 0.6f;
							Delay(waitFor, new Callback(() =>
							{
								if (IsPlayerInside())
								{
									getRidOfPlayerInProgress = true;
									mainBodyAnim.CrossFade("fly up tween", 0.1f);
									mainBodyAnim.CrossFadeQueued("fly up", 0.05f);
								}
								else
									normalFlightPossible = true;
							}));
						}
						else if (isInsideTimer > 3.5f)
							mainBodyAnim.CrossFade("idle", 0.1f);
						else
							mainBodyAnim.CrossFade("player inside", 0.5f);
					}
					else if (wasInside)
					{
						// The timer is cleared only on the frame the player leaves the chest.
						isInsideTimer = 0;
						mainBodyAnim.CrossFade("idle", 0.5f);
					}
					else if (GetYDistanceToPlayer() < 3 && Mathf.Abs(distanceToPlayer) < 2.5f && GetYDistanceToPlayer() > 2.5f)
					{
						SetHeartRate(originalHeartRate * 2);
						if (Player.player.IsLedgeHanging())
							MoveTowards2D(Player.player.gameObject.transform, 1.2f);
						mainBodyAnim.Play("attack claw tween");
						mainBodyAnim.PlayQueued("attack claw", QueueMode.CompleteOthers);
						normalFlightPossible = false;
						Delay(mainBodyAnim["attack claw"].length + mainBodyAnim["attack claw tween"].length - 0.1f, new Callback(() =>
						{
							mainBodyAnim.CrossFadeQueued("idle", 0.1f, QueueMode.CompleteOthers);
							TurnTowardsPlayer();
							SetHeartRate(originalHeartRate);
							normalFlightPossible = true;
						}));
					}
					else if (GetYDistanceToPlayer() < 2 && Mathf.Abs(distanceToPlayer) < 3.2f)
					{
						SetHeartRate(originalHeartRate * 2);
						mainBodyAnim.CrossFade("attack kick", 0.1f);
						mainBodyAnim.CrossFadeQueued("idle", 0.05f);
						normalFlightPossible = false;
						Delay(mainBodyAnim["attack kick"].length, new Callback(() =>
						{
							TurnTowardsPlayer();
							SetHeartRate(originalHeartRate);
							normalFlightPossible = true;
						}));
					}
					else
					{
						TurnTowardsPlayer();
						MoveTowards2D(Player.player.gameObject.transform, 1.2f);
					}

					// Remembered so that the one frame after the player leaves can reset the timer
					// and play idle.
					wasInside = isInsideBool;
				}
			}
		}
	}

	/// <summary>
	/// Inside, the front and back walls get layer 9 and the roof layer 0, the heart shows and the
	/// blink target hides. Outside, the front wall and roof get layer 9 and the back wall layer 0.
	/// </summary>
	public void UpdateChestCavity(bool isInside)
	{
		if (isInside)
		{
			blinkTarget.SetActive(false);
			heart.SetActive(true);
			chestWallFront.layer = 9;
			chestWallBack.layer = 9;
			chestRoof.layer = 0;
		}
		else
		{
			blinkTarget.SetActive(true);
			heart.SetActive(false);
			chestWallFront.layer = 9;
			chestRoof.layer = 9;
			chestWallBack.layer = 0;
		}
	}

	public void SetHeartRate(float rate)
	{
		foreach (PharadeusPingPongFade heart in beatingHearts)
			heart.fadeSpeed = rate;
	}

	/// <summary>
	/// Sets every chest surface to layer 0, as done before the fight and at each lightning strike.
	/// </summary>
	public void BlockChest()
	{
		chestWallFront.layer = 0;
		chestWallBack.layer = 0;
		chestRoof.layer = 0;
	}

	/// <summary>
	/// Positive when the boss body is right of the player. It is 0 when there is no player, which
	/// also counts as inside for IsPlayerInside.
	/// </summary>
	public float GetXDistanceToPlayer()
	{
		float distance = 0;
		if (Player.player)
			distance = (mainBodyTrans.position.x) - (Player.player.transform.position.x);
		return distance;
	}

	public float GetYDistanceToPlayer()
	{
		float distance = 0;
		if (Player.player)
			distance = (mainBodyTrans.position.y) - (Player.player.transform.position.y);
		return distance;
	}

	public void MoveTowards2D(Transform target, float extraHeight)
	{
		if (lockForwardMotion)
			previousMoveFunction.Call(new object[0]);
		else if (target)
		{
			// Aims extraHeight above the target. The closure captures that spot, keeps the boss's
			// own z, and moves at most pharadeusSpeed times deltaTime per step.
			Vector3 desiredSpot = new Vector3(target.transform.position.x, target.transform.position.y + extraHeight, target.transform.position.z);
			previousMoveFunction = new Callback(() =>
			{
				Vector3 flatTarget = Vector3.MoveTowards(transform.position, desiredSpot, pharadeusSpeed * Time.deltaTime);
				transform.position = new Vector3(flatTarget.x, flatTarget.y, transform.position.z);
			});
			previousMoveFunction.Call(new object[0]);
		}
	}

	/// <summary>
	/// A y angle over 90 means the body faces left (180). It turns when the player is more than 1.2
	/// units behind. It also turns when the player is behind at all and more than 1.5 below. The
	/// turn applies 0.6 s later through TurnToDir.
	/// </summary>
	public bool TurnTowardsPlayer()
	{
		bool turnedBool = false;

		if (mainBodyTrans.eulerAngles.y > 90)
		{
			if (GetXDistanceToPlayer() < -1.2f)
			{
				TurnToDir(PharDirection.Right);
				turnedBool = true;
			}
			else if (GetXDistanceToPlayer() < 0 && GetYDistanceToPlayer() > 1.5f)
			{
				TurnToDir(PharDirection.Right);
				turnedBool = true;
			}
		}
		else if (mainBodyTrans.eulerAngles.y < 90)
		{
			if (GetXDistanceToPlayer() > 1.2f)
			{
				TurnToDir(PharDirection.Left);
				turnedBool = true;
			}
			else if (GetXDistanceToPlayer() > 0 && GetYDistanceToPlayer() > 1.5f)
			{
				TurnToDir(PharDirection.Left);
				turnedBool = true;
			}
		}
		return turnedBool;
	}

	public void TurnToDir(PharDirection dir)
	{
		if (dir == PharDirection.Left)
		{
			// Pauses flight for 0.6 s. The flip only happens if the player is then outside and the
			// boss can be damaged. If the player is inside, flight resumes without turning.
			// Otherwise flight stays off.
			normalFlightPossible = false;
			Delay(0.6f, new Callback(() =>
			{
				bool isInside = IsPlayerInside();
				if (!isInside && canBeDamaged)
				{
					normalFlightPossible = true;
					mainBodyTrans.eulerAngles = new Vector3(mainBodyTrans.eulerAngles.x, 180, mainBodyTrans.eulerAngles.z);
					currentDirection = PharDirection.Left;
				}
				else if (isInside)
					normalFlightPossible = true;
			}));
		}
		else if (dir == PharDirection.Right)
		{
			normalFlightPossible = false;
			Delay(0.6f, new Callback(() =>
			{
				bool isInside = IsPlayerInside();
				if (!isInside && canBeDamaged)
				{
					normalFlightPossible = true;
					mainBodyTrans.eulerAngles = new Vector3(mainBodyTrans.eulerAngles.x, 0, mainBodyTrans.eulerAngles.z);
					currentDirection = PharDirection.Right;
				}
				else if (isInside)
					normalFlightPossible = true;
			}));
		}
	}

	/// <summary>
	/// True when the player is within 1 unit on y and 1.2 units on x of the body.
	/// </summary>
	public bool IsPlayerInside()
	{
		bool inside = false;
		if (Mathf.Abs(GetYDistanceToPlayer()) < 1 && Mathf.Abs(GetXDistanceToPlayer()) < 1.2f)
			inside = true;
		return inside;
	}

	/// <summary>
	/// Flips at once, with no delay, and returns whether it flipped. tempBoolLeft is true when the
	/// target's x is greater. A target at exactly the same x makes the boss face left.
	/// </summary>
	public bool TurnTowards(GameObject target)
	{
		bool turned = false;

		bool tempBoolLeft;
		if (target.transform.position.x > mainBodyTrans.position.x)
			tempBoolLeft = true;
		else
			tempBoolLeft = false;

		if (currentDirection == PharDirection.Left && tempBoolLeft == true)
		{
			mainBodyTrans.eulerAngles = new Vector3(mainBodyTrans.eulerAngles.x, 0, mainBodyTrans.eulerAngles.z);
			currentDirection = PharDirection.Right;
			turned = true;
		}
		else if (currentDirection == PharDirection.Right && !tempBoolLeft)
		{
			mainBodyTrans.eulerAngles = new Vector3(mainBodyTrans.eulerAngles.x, 180, mainBodyTrans.eulerAngles.z);
			currentDirection = PharDirection.Left;
			turned = true;
		}

		return turned;
	}

	public void DropPlayer()
	{
	}

	/// <summary>
	/// Clears its own flag first, so FixedUpdate does not fire it again next frame.
	/// </summary>
	public void SonicKillBoom()
	{
		sonicKillBoomInProgress = false;
		TurnTowards(beamPoint);
		AudioSource audioSource = audioSources.GetIdle();
		SoundConfig.play(audioSource, localSoundConfig.flyDownSound, SoundPriority.Default, sceneSounds);
		mainBodyAnim.Play("AttackCrashLandStart");
		// Starts the kill-boom clip so that it ends together with the crash-land clip. The chest
		// is disabled and the kill zone enabled for the impact.
		Delay(mainBodyAnim["AttackCrashLandStart"].length - animation["PharadeusSonicKillBoom"].length, new Callback(() =>
		{
			sonicKillZone.SetActive(true);
			chestWallFront.SetActive(false);
			chestWallBack.SetActive(false);
			chestRoof.SetActive(false);
			chestFloor.SetActive(false);
			animation.Play("PharadeusSonicKillBoom");
			// The shockwave spawns 2 units below the body and is parented to it, so it follows the
			// dive. SpawnLandingDust later destroys it.
			activeKillBoom = (GameObject)Instantiate(shockWaveUnder, new Vector3(mainBodyTrans.position.x, mainBodyTrans.position.y - 2, mainBodyTrans.position.z), shockWaveUnder.transform.rotation);
			activeKillBoom.transform.parent = mainBodyTrans;
			Delay(0.3f, new Callback(() =>
			{
				SoundConfig.fade_out(gameObject, audioSource);
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.hitGroundSound, SoundPriority.Default, sceneSounds);
				QuakeScreen();
			}));
			Delay(0.5f, new Callback(SpawnLandingDust));
		}));
	}

	public void ShockWave()
	{
		activeSideBoom = (GameObject)Instantiate(shockWave, transform.root.position, transform.root.rotation);
	}

	/// <summary>
	/// Clears the egg flag, then lays one egg per clip. It recurses until the count reaches 0, then
	/// restores the chest. The beam attack follows after 1 plus the lives left in seconds: 3 s
	/// after the first hit, 1 s after the third.
	/// </summary>
	public void LayEgg(int eggsToLay)
	{
		chestWallFront.SetActive(false);
		chestWallBack.SetActive(false);
		chestRoof.SetActive(false);
		chestFloor.SetActive(false);
		eggAttackInProgress = false;

		mainBodyAnim.CrossFade("lay egg", 0.05f);
		Delay(mainBodyAnim["lay egg"].length + 0.05f, new Callback(() =>
		{
			eggsToLay = eggsToLay - 1;
			if (eggsToLay >= 1)
				LayEgg(eggsToLay);
			else
			{
				chestWallFront.SetActive(true);
				chestWallBack.SetActive(true);
				chestRoof.SetActive(true);
				chestFloor.SetActive(true);
				mainBodyAnim.Play("idle");
				Delay(1f + livesLeft, new Callback(StartBeamAttack));
			}
		}));
	}

	public void LayPlayer()
	{
		TurnTowards(beamPoint);
		getRidOfPlayerInProgress = false;
		mainBodyAnim.CrossFade("lay player", 0.05f);
		// Flight resumes after the length of the lay egg clip, not the lay player clip.
		Delay(mainBodyAnim["lay egg"].length, new Callback(() =>
		{
			normalFlightPossible = true;
		}));
	}

	public void EggLaySound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.eggLaySound, SoundPriority.Default, sceneSounds);
	}

	public void EggBomb()
	{
		// Spawns at the egg point with the body's facing, and hands over the scene sounds for the
		// egg's own audio.
		PharadeusEgg eggInstance = (PharadeusEgg)Instantiate(eggBomb, eggSpawnPoint.transform.position, mainBodyTrans.rotation);
		eggInstance.SetSceneSounds(sceneSounds);
		eggList.Add(eggInstance);
	}

	/// <summary>
	/// Opens the floor for half a second only.
	/// </summary>
	public void OpenBottomHatch()
	{
		chestFloor.SetActive(false);
		Delay(0.5f, new Callback(() =>
		{
			chestFloor.SetActive(true);
		}));
	}

	public void BeamAttack()
	{
		beamAttackInProgress = false;
		TurnTowards(sonicStartPoint);
		// Waits 0.8 s after any turn, then plays the beam clip. Once it ends, the attack cycle is
		// over and the heart is vulnerable again.
		Delay(0.8f, new Callback(() =>
		{
			mainBodyAnim.Play("laserbeam");
			mainBodyAnim.CrossFadeQueued("idle", 0.1f);
			Delay(mainBodyAnim["laserbeam"].length, new Callback(() =>
			{
				AttackCycleDone();
			}));
		}));
	}

	public void SpawnBeam()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.beamTravelSound, SoundPriority.Default, sceneSounds);
		beam = (GameObject)Instantiate(beamPrefab, beakPoint.position, beamPrefab.transform.rotation);
		// Marked important, so the beam is destroyed even if delays become blocked.
		Delay(4, true, new Callback(() =>
		{
			Destroy(beam);
		}));
	}

	public void SpawnBeamSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.beamSound, SoundPriority.Default, sceneSounds);
	}

	/// <summary>
	/// Ends the hit-and-attack chain. It allows damage and flight again and shows the blink target.
	/// </summary>
	public void AttackCycleDone()
	{
		canBeDamaged = true;
		TurnTowardsPlayer();
		normalFlightPossible = true;
		blinkTarget.SetActive(true);
	}

	/// <summary>
	/// Ignored unless damage is allowed. StopAllCoroutines cancels any pending turn, attack or
	/// chain callback before the hit takes over.
	/// </summary>
	public void HeartHit(Charge charge)
	{
		if (canBeDamaged)
		{
			StopAllCoroutines();
			SetHeartRate(originalHeartRate * 3);
			blinkTarget.SetActive(false);
			mainBodyAnim.CrossFade("pain", 0.1f);
			mainBodyAnim.CrossFadeQueued("idle", 0.05f);
			canBeDamaged = false;
			normalFlightPossible = false;
			getRidOfPlayerInProgress = false;
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.heartHitSound, SoundPriority.Default, sceneSounds);
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.heartChargeSound, SoundPriority.Default, sceneSounds);
			wings.ResetAllClaws();

			// At 0 lives this hit is fatal. Otherwise it takes a life, and after the lightning and
			// strike clip, plus 0.2 s, the boss flies up toward the sonic start point.
			if (livesLeft == 0)
			{
				LightningTimer(charge);
				Die();
			}
			else
			{
				lockForwardMotion = false;
				livesLeft = livesLeft - 1;
				LightningTimer(charge);
				Delay((delayTilLightning + 0.2f) + mainBodyAnim["lightning strike"].length, new Callback(() =>
				{
					TurnTowards(sonicStartPoint);
					mainBodyAnim.CrossFade("fly up tween", 0.1f);
					mainBodyAnim.PlayQueued("fly up");
					sonicKillBoomInProgress = true;
				}));
			}
		}
	}

	/// <summary>
	/// The glows take the color of the charge that hit. Positive gives red and any other charge
	/// gives blue.
	/// </summary>
	public void LightningTimer(Charge charge)
	{
		foreach (ColorFader chargeGlow in chargeGlows)
		{
			if (charge == Charge.Positive)
				chargeGlow.Fade(redColor);
			else
				chargeGlow.Fade(blueColor);
		}

		// After the delay, it enables the internal kill zone and closes the chest, then fires
		// lightning. A strike and smoke follow. After 4 s, emission stops. After 1 s more, the
		// smoke stops and emission is re-enabled for the next use.
		Delay(delayTilLightning, new Callback(() =>
		{
			internalKillZone.SetActive(true);
			BlockChest();
			foreach (ColorFader chargeGlow in chargeGlows)
				chargeGlow.Reset();
			FireLightning();
			Delay(0.1f, new Callback(() =>
			{
				mainBodyAnim.Play("lightning strike");

				OnHitAnimationTimer();
				Delay(mainBodyAnim["lightning strike"].length, new Callback(() =>
				{
					onHitSmoke.Play();

					Delay(4, new Callback(() =>
					{
						onHitSmoke.enableEmission = false;
						Delay(1, new Callback(() =>
						{
							onHitSmoke.Stop();
							onHitSmoke.enableEmission = true;
						}));
					}));

					internalKillZone.SetActive(false);
				}));
			}));
		}));
	}

	public void OnHitAnimationTimer()
	{
		electricityFront.gameObject.SetActive(true);
		electricityBack.gameObject.SetActive(true);
		electricityFront.PlayDefault();
		electricityBack.PlayDefault();
		// Uses the front effect's clip length for hiding both effects.
		Delay(electricityFront.GetCurrentAnimation().length, new Callback(() =>
		{
			electricityFront.gameObject.SetActive(false);
			electricityBack.gameObject.SetActive(false);
		}));
	}

	public void FireLightning()
	{
		foreach (Renderer rend in blackLightningRenderers.Concat(lightningDecals))
			rend.enabled = true;
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.lightningSound, SoundPriority.Default, sceneSounds);
		GameObject createdLightning = (GameObject)Instantiate(lightning, mainBodyTrans.position, lightning.transform.rotation);
		// Both cleanups are important, so they run even while delays are blocked. The black flash
		// lasts 0.1 s, and the decals and lightning object last 0.21 s.
		Delay(0.1f, true, new Callback(() =>
		{
			foreach (Renderer rend in blackLightningRenderers)
				rend.enabled = false;
		}));
		Delay(0.21f, true, new Callback(() =>
		{
			foreach (Renderer rend in lightningDecals)
				rend.enabled = false;
			Destroy(createdLightning);
		}));
	}

	public void QuakeScreen()
	{
		CameraController.controller.cam.animation.Stop();
		CameraController.controller.cam.animation.Play("Quake");
		Delay(0.2f, new Callback(() =>
		{
			LeavesFall();
		}));
	}

	public void LeavesFall()
	{
		for (int i = 0; i < leavesThatFall.Length; i++)
		{
			int leafIndex = i;
			// About three in four leaves fall, each after a random 0 to 0.5 s delay. leafIndex
			// keeps each closure on its own leaf.
			if (Random.value > 0.25f)
			{
				Delay(Random.Range(0f, 0.5f), new Callback(() =>
				{
					leavesThatFall[leafIndex].Play("LeafSlow");
				}));
			}
		}
	}

	public void PeckCage()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.peckCageSound, SoundPriority.Default, sceneSounds);
	}

	public void ClawSound()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.clawSound, SoundPriority.Default, sceneSounds);
	}

	public void FootStomp()
	{
		foreach (ParticleSystem particle in dustBeneathPlatforms)
			particle.Play();
		QuakeScreen();
	}

	public void PainedHowl()
	{
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.painAfterLightningSound, SoundPriority.Default, sceneSounds);
	}

	public void HitGroundWhileDying()
	{
		// Waits before the final ground hit, which stomps, plays its sound and destroys every
		// platform.
		Delay(delayBeforeFinalHitGround, new Callback(FinalHitGround));
	}

	/// <summary>
	/// Same lightning as a normal hit, but at five times the heart rate, with the cage broken. Then
	/// dyingPhase1 hands control to FixedUpdate's death flight.
	/// </summary>
	public void Die()
	{
		Delay(delayTilLightning, new Callback(() =>
		{
			SetHeartRate(originalHeartRate * 5);
			internalKillZone.SetActive(true);
			BlockChest();
			foreach (ColorFader chargeGlow in chargeGlows)
				chargeGlow.Reset();
			FireLightning();
			foreach (GameObject cagePart in cageParts)
				cagePart.SetActive(false);          // Break apart the cage.
			Delay(0.1f, new Callback(() =>
			{
				mainBodyAnim.Play("lightning strike");
				OnHitAnimationTimer();
			}));
			dyingPhase1 = true;
		}));
	}

	public void Delay(float waitFor, Boo.Lang.ICallable f)
	{
		Delay(waitFor, false, f);
	}

	/// <summary>
	/// important lets a callback run even while delayBlocked is set.
	/// </summary>
	public void Delay(float waitFor, bool important, Boo.Lang.ICallable f)
	{
		StartCoroutine(Waiter(waitFor, important, f));
	}

	public IEnumerator Waiter(float waitFor, bool important, Boo.Lang.ICallable f)
	{
		yield return new WaitForSeconds(waitFor);
		// The block is checked when the wait ends, not when it is queued.
		if (!delayBlocked || important)
			f.Call(new object[0]);
	}

	// --- implements SceneBehaviour

	public override void OnSceneInit()
	{
		SavedGame.Load((SavedGameState s) =>
		{
			// Checks the boss's bit in the defeated flags. If set, the boss shows its dead pose
			// and stays disabled, so StartBossFight and OnSceneExit do nothing.
			if ((s.defeatedBosses & Boss.Faradeus) != 0)
			{
				mainBodyAnim.Play("DeathLastFrame");
				wings.WingsPostDeathPosition();
				bossDisabled = true;
				foreach (GameObject cagePart in cageParts)
					cagePart.SetActive(false);
				blinkTarget.SetActive(false);
				startBarrier.SetActive(false);
				SetHeartRate(0);
			}
			else
				ResetAnimations();
		});
	}

	public override void OnSceneEnter()
	{
	}

	public override void OnSceneExit()
	{
		// Leaving mid-fight resets the boss, so re-entering starts the fight fresh.
		if (!bossDisabled)
			Reset();
	}

	internal void SpawnLandingDust()
	{
		landingDust = (GameObject)Instantiate(landingDustPrefab, landingDustPoint.position, landingDustPoint.rotation);
		exSpriteAnimation landingDustAnim = landingDust.GetComponent<exSpriteAnimation>();
		sonicKillZone.SetActive(false);
		chestWallFront.SetActive(true);
		chestWallBack.SetActive(true);
		chestRoof.SetActive(true);
		chestFloor.SetActive(true);
		Destroy(activeKillBoom.gameObject);
		mainBodyAnim.Play("AttackCrashLandImpact");
		mainBodyAnim.CrossFadeQueued("take off", 0.05f);
		mainBodyAnim.CrossFadeQueued("idle", 0.05f);
		ShockWave();
		// The dust is removed after its default clip. The egg phase starts once the impact and
		// take-off clips have played.
		Delay(landingDustAnim.defaultAnimation.length, new Callback(() =>
		{
			Destroy(landingDust);
		}));
		Delay(mainBodyAnim["AttackCrashLandImpact"].length + mainBodyAnim["take off"].length, new Callback(() =>
		{
			SetHeartRate(originalHeartRate);
			eggAttackInProgress = true;
		}));
	}

	internal void StartBeamAttack()
	{
		beamAttackInProgress = true;
	}

	internal void FinalHitGround()
	{
		FootStomp();
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.finalHitGround, SoundPriority.Default, sceneSounds);
		foreach (PharadeusDestructibleFromEgg platform in platforms)
			platform.Die(CauseOfDeath.Hit);
	}

	/// <summary>
	/// Wraps a plain action as a Boo callable, so lambdas can go through Delay and
	/// previousMoveFunction. Call ignores its arguments and returns null.
	/// </summary>
	private class Callback : Boo.Lang.ICallable
	{
		private readonly System.Action action;

		public Callback(System.Action action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action();
			return null;
		}
	}

	[System.Serializable]
	public enum PharDirection
	{
		Right = 0,
		Left = 1,
	}
}
