/*
 * Drives a crown enemy in the king fight through the states of its enum. In FirstAttackCycle,
 * Update follows the player's x at a jittered height and fires a small beam when lined up. After
 * every third beam, SatBeamCounter sends it to one of two swipe launch points, whose stored
 * callback enters SwipeBeam and plays a swipe animation. SwipeBeamOff switches to GoHome, and
 * reaching originalPos plays the exit clip and reports CrownDead to the manager. Timed steps run
 * through Delay coroutines, so StopAllCoroutines in ResetFight cancels every pending step.
 */
using UnityEngine;
using System.Collections;

using Boo.Lang;

[System.Serializable]
public class Crown : KingBossElement 
{
	public bool debugMode;
	public Crown.State debugStartingState;
	public Animation crownAnimation;
	public float moveSpeed = 10f;
	public float cooldownTime = 2.0f;
	public float maxDelta = 0.1f;
	public float beamTime = 0.5f;
	public float swipeDistanceMargin = 3f;
	public ParticleSystem cooldownSmoke;
	public ParticleSystem hurtSmoke;
	public Throne throne;
	public Renderer[] renderers;
	public BeamCannon crownBeam;
	public Transform beamLaunchPoint;
	public Transform swipeAttackLaunchPoint1;
	public Transform swipeAttackLaunchPoint2;
	public Collider beamKillZone;
	public bool followPlayer;
	public Renderer crownChargeRenderer;
    public Animation beamEmitter1;   
    public Animation beamEmitter2;   
    /// <summary>
    /// Height StepTowards uses when ignoring the target's y; RandomHeightVariance resets it each
    /// second to originalPos.y plus a value in [-0.25, 0.25].
    /// </summary>
    private float randomYHeight;
    [System.Serializable]
    public enum State
    {
    	FirstAttackCycle,
    	SecondAttackCycle,
    	ThirdAttackCycle,
    	GoToTarget,
    	GoHome,
    	Off,
    	DebugState,
    	SwipeBeam,
    }

	private Collider localTrig;
    private bool goToTarget = false;
    private bool canGetHit;
    private bool goHome = false;
    /// <summary>
    /// Set by SmallBeam and cleared when BeamOn's beamTime delay ends, so Update cannot start a
    /// second small beam while one is running.
    /// </summary>
    private bool satBeaming;
    private bool canBeam;

    private int currentLevel = 0;

    private Vector3 currentTarget;
    private ICallable currentTargetAction;

    private Animation anim;
    
    /// <summary>
    /// Completed small beams; SatBeamCounter starts the swipe move on the third and zeroes it.
    /// </summary>
    private int currentShotCount;

    /// <summary>
    /// Position captured in Awake: home for GoHome and ResetVariables, and the base of
    /// randomYHeight.
    /// </summary>
    private Vector3 originalPos;
    
    private float originalMoveSpeed;
    private float originalCooldown;
    
    private StaffChargeHand currentChargeHand;
    
    private float startSpeed;
    private float startTime;
    
    private AudioSource beamSource;

    private KingSounds localSoundConfig;
    private SceneSounds sceneSounds;
    private AudioSourcePool audioSources;

    private Crown.State state;

	public void Awake() 
	{
        audioSources = GetComponent<AudioSourcePool>();
        
		localSoundConfig = SoundConfig.config.king;
		
		startSpeed = moveSpeed;
    	// Outside the editor, state keeps its default value, FirstAttackCycle, the enum's first
    	// member.
    	if (Application.isEditor)
    		state = State.Off;
    	
    	anim = GetComponent(typeof(Animation)) as Animation;
    	localTrig = GetComponent(typeof(Collider)) as Collider;
    	
    	originalPos = transform.position;
    	originalMoveSpeed = moveSpeed;
    	originalCooldown = cooldownTime;
	}

	public void Start()
	{
        sceneSounds = transform.root.GetComponent<SceneSounds>();
	}
	
	/// <summary>
	/// Returns the crown to its pre-fight condition. StopAllCoroutines cancels pending Delay
	/// callbacks and the height loop, so none can change state after the reset; canGetHit is set
	/// true last, overriding the false written by ResetVariables.
	/// </summary>
	public override void ResetFight() 
	{
	    state = State.Off;
		transform.parent = transform.root;
		StopAllCoroutines();
		ResetVariables();
		ResetAnimation();
		crownBeam.StopStaff();
        beamKillZone.enabled = false;
        if (beamSource)
        	beamSource.Stop();
        currentLevel = 0;
        currentShotCount = 0;
    	BeamOff();
    	canGetHit = true;
	}

	public void ResetVariables() 
	{
    	foreach (Renderer r in renderers)
    	    r.enabled = true;
    	
    	followPlayer = false;
    	goToTarget = false;
    	canGetHit = false;
    	goHome = false;
    	satBeaming = false;
    	canBeam = false;
    	transform.position = originalPos;
    	moveSpeed = originalMoveSpeed;
    	cooldownTime = originalCooldown;
	}

	public void ResetAnimation() 
	{
    	cooldownSmoke.Stop();
    	cooldownSmoke.Clear();
    	hurtSmoke.Stop();
    	hurtSmoke.Clear();
    	animation.Stop();
    	animation.Play("CrownIdle");
	}

	public void NoticePlayer()
	{
	    animation.CrossFade("CrownNoticePlayer", 0.1f);
	}
	
	/// <summary>
	/// Chains the entry clips: each Delay waits for the previous clip's length, and 0.2 seconds
	/// after CrownMoveIn ends the height loop starts and following and beaming are enabled in the
	/// first attack state, or DebugState in debug mode.
	/// </summary>
	public void MoveIn()
	{
	    startTime = Time.time;
    	canGetHit = false;
    	animation.Play("CrownLaunchTween");
    	Delay(animation["CrownLaunchTween"].length, new ActionCallable(delegate
    	{
	    	animation.Play("CrownMoveIn");
	    	Delay(animation["CrownMoveIn"].length + 0.2f, new ActionCallable(delegate
	    	{
	        	StartCoroutine(RandomHeightVariance());
        	    
        	    if (debugMode)
        	    	state = State.DebugState;
        	    else
        	    	state = State.FirstAttackCycle;
	        	followPlayer = true;
            	canBeam = true;
        	}));
    	}));
	}

	public void Update() 
	{
	    // Speed ramps up by one unit per second since startTime, scaled by 10% per level:
	    // startSpeed 10, 2 seconds elapsed and level 1 give (10 + 2) * 1.1 = 13.2. Any direct
	    // write to moveSpeed is replaced here on the next frame.
	    moveSpeed = (startSpeed + (Time.time - startTime)) * (1.0f + .1f * currentLevel);
	    
	    
    	if (state == State.FirstAttackCycle) 
    	{
            if (!goHome && followPlayer && Player.player)
            {
                StepTowards(Player.player.transform.position, true);
                
                // Fires only once lined up within 0.01 in x, and only when no beam is active and
                // BeamOn's delay has re-armed canBeam.
                if (!satBeaming && canBeam && XDistanceTo(Player.player.transform.position) < 0.01f)
                {
                	SoundConfig.play(audioSources.GetIdle(), localSoundConfig.crownStopMoving, SoundPriority.NearbyObject(transform.position),
                		sceneSounds);
                    SmallBeam();
                }
            }
        } 
        else if (state == State.GoToTarget)
        {
        	// Unlike following, this moves toward the target's real y.
        	StepTowards(currentTarget, false);
            
            if (XDistanceTo(currentTarget) < 0.1f)
            {
            	goToTarget = false;
            	// The callback runs once and is dropped; each callback set in SatBeamCounter moves
            	// the state to SwipeBeam, so this branch stops.
            	currentTargetAction.Call(new object[0]);
            	currentTargetAction = null;
            }
        }
        else if (state == State.SwipeBeam)
        {
        	// No stepping happens here; SwipeBeamOff is what moves the state on to GoHome.
        	return;
        }
        else if (state == State.GoHome)
        {
           	StepTowards(originalPos, true);
            
            if (XDistanceTo(originalPos) < 0.1f)
            {
            	goHome = false;
            	// Leaving GoHome before MoveOut keeps this branch from starting the exit clip
            	// again next frame.
            	state = State.Off;
            	MoveOut();
            }
        }
    }
    
    /// <summary>
    /// Moves at most moveSpeed * deltaTime per frame toward the target's x, keeping the current z;
    /// with ignoreY the height comes from randomYHeight instead of the target.
    /// </summary>
    public void StepTowards(Vector3 target, bool ignoreY)
    {
      	transform.position = Vector3.MoveTowards(transform.position, 
      	    ignoreY ? new Vector3(target.x, randomYHeight, transform.position.z) : new Vector3(target.x, target.y, transform.position.z), 
      	    moveSpeed*Time.deltaTime);
    }

	/// <summary>
	/// After the exit clip's length, the manager is told through CrownDead.
	/// </summary>
	public void MoveOut() 
	{
	    animation.Play("CrownMoveOut");
    	Delay(animation["CrownMoveOut"].length, new ActionCallable(delegate
    	{
        	KingBossFightManager.manager.CrownDead();
    	}));
	}
	
	/// <summary>
	/// Hides the crown and stops any beam and its sound; the raised level makes later movement 10%
	/// faster per teleport.
	/// </summary>
	public void TeleportWithKing()
	{
	    crownBeam.StopStaff();
        beamKillZone.enabled = false;
        if (beamSource)
        	beamSource.Stop();
	    currentLevel++;
    	foreach (Renderer r in renderers)
    	    r.enabled = false;
	}
	
	public void KingIsBack()
	{
    	foreach (Renderer r in renderers)
    	    r.enabled = true;
	}
    
    // Animation calls

    public void BeamOn()
    {
    	// Restarts the speed ramp; putting startTime one second ahead makes Update's base
    	// startSpeed - 1 right after firing, so the crown creeps before speeding up again.
    	moveSpeed = startSpeed;
    	startTime = Time.time + 1f;
    	
    	SoundConfig.play(audioSources.GetIdle(), localSoundConfig.crownBeamBlast, SoundPriority.NearbyObject(transform.position),
            sceneSounds);
    	crownBeam.StartStaff();
    	
    	// The kill zone is armed 0.1 seconds after the beam starts.
    	Delay(0.1f, new ActionCallable(delegate 
    	{
        	beamKillZone.enabled = true;
    	}));
    	
    	// After beamTime the beam and kill zone end, the shot is counted, and following and firing
    	// are re-enabled.
    	Delay(beamTime, new ActionCallable(delegate
    	{
	    	SoundConfig.play(audioSources.GetIdle(), localSoundConfig.crownStartMoving, SoundPriority.NearbyObject(transform.position),
                sceneSounds);
        	crownBeam.StopStaff();
        	beamKillZone.enabled = false;
        	SatBeamCounter();
        	canBeam = true;
        	satBeaming = false;
        	followPlayer = true;
    	}));
    }

	public void SwipeBeamOn()
	{
	    // The source is kept so ResetFight and TeleportWithKing can stop the swipe sound.
	    beamSource = audioSources.GetIdle();
		SoundConfig.fade_in(gameObject, beamSource, localSoundConfig.crownBeamSwipe,
            SoundPriority.NearbyObject(transform.position), sceneSounds);
	    beamKillZone.enabled = true;
	    crownBeam.StartStaff();
	}

	public void SwipeBeamOff()
	{
	    beamKillZone.enabled = false;
	    crownBeam.StopStaff();
	    state = State.GoHome;
	}
	
	public void HorizontalBeamDone()
	{
        Debug.LogWarning("Horizontal beam done was called, it's not supposed to");
	    if (state == State.SecondAttackCycle)
	        canBeam = true;
	}

	public void BeamOff()
	{
	}

	public void SmallBeam()
	{
		canBeam = false;
		followPlayer = false;
        satBeaming = true;
        crownAnimation.Play("CrownBeam2Attack");
	}
	
	/// <summary>
	/// On the third shot, picks the launch point away from the crown: within swipeDistanceMargin in
	/// x of point 1, cycle is 1 and it heads to point 2, and the reverse near point 2; otherwise
	/// Random.Range(0, 2) picks 0 or 1. With margin 3, crown x 10 and point 1 at x 12, the gap 2 is
	/// under 3, so it goes to point 2 and plays CrownLevel2.
	/// </summary>
	public void SatBeamCounter()
	{
		currentShotCount++;
		if (currentShotCount >= 3) 
		{
    		state = State.GoToTarget;
    		currentShotCount = 0;
    		int cycle;
    		if (Mathf.Abs(swipeAttackLaunchPoint1.position.x - transform.position.x) < swipeDistanceMargin)
    			cycle = 1;
    		else if (Mathf.Abs(swipeAttackLaunchPoint2.position.x - transform.position.x) < swipeDistanceMargin)
    			cycle = 0;
    		else
    			cycle = Random.Range(0, 2);
 
    		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.crownMovingToSwipe,
                SoundPriority.NearbyObject(transform.position), sceneSounds);
            if (cycle == 0) {
                currentTarget = swipeAttackLaunchPoint1.position;
                currentTargetAction = new ActionCallable(delegate
                {
        	        state = State.SwipeBeam;
        	        animation.Play("CrownLevel1");
                });
            }
            else
            {
                currentTarget = swipeAttackLaunchPoint2.position;
                currentTargetAction = new ActionCallable(delegate
                {
                    state = State.SwipeBeam;
        	        animation.Play("CrownLevel2");
                });
            }
		}
	}

	/// <summary>
	/// Opens a hit window of cooldownTime seconds with smoke, then closes it and resumes following
	/// 0.2 seconds later.
	/// </summary>
	public void Cooldown()
	{
   		currentShotCount = 0;
   		canGetHit = true;
   		cooldownSmoke.Play();
   		Delay(cooldownTime, new ActionCallable(delegate
   		{
        	canGetHit = false;
        	Delay(0.2f, new ActionCallable(delegate
        	{
            	followPlayer = true;				
        	}));
   		}));
	}
	
    public IEnumerator RandomHeightVariance() 
    {
        // Random.value is in [0, 1], so the offset lies in [-0.25, 0.25].
        randomYHeight = originalPos.y + (Random.value - 0.5f) / 2f;
        yield return new WaitForSeconds(1f);
        // Each run starts a fresh coroutine, so the loop continues once a second until
        // StopAllCoroutines.
        StartCoroutine(RandomHeightVariance());
    }
    
    public float XDistanceTo(Vector3 target)
    {
        return Mathf.Abs(transform.position.x - target.x);
    }
    
    /// <summary>
    /// Runs f after waitFor seconds on this component's coroutines.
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

    /// <summary>
    /// Wraps a System.Action as a Boo ICallable so delegates can be passed to Delay and
    /// currentTargetAction; arguments are ignored and null is returned.
    /// </summary>
    private sealed class ActionCallable : ICallable
    {
        private readonly System.Action action;

        public ActionCallable(System.Action action)
        {
            this.action = action;
        }

        public object Call(object[] args)
        {
            action();
            return null;
        }
    }
}
