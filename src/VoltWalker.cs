/*
 * A walking monster that sets the charge of attractors it touches or senses, and that can
 * force-charge the player. Collisions, throttled collision stays and VoltWalkerArea triggers all
 * go through Target. Target enters the Delivering state and calls Deliver. EndDeliver then either
 * makes a turn that was queued by a front contact during delivery, or goes back to walking.
 * Touching a StaffChargeHand, or any call to Die, plays a death coroutine that destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Delivers charge to chargeable attractors and to the player.
/// </summary>
[System.Serializable]
public class VoltWalker : Monster, IBoxShaped, IVulnerable {
    private Vector2[] _verts;
    public Vector2[] verts {
        get {
            // The corners are built once, in local XY, from the BoxCollider, in the order
            // bottom-left, top-left, top-right, bottom-right. For example, size (2,4) with centre
            // (0,1) gives (-1,-1), (-1,3), (1,3), (1,-1). Without a BoxCollider, a unit square
            // centred on the origin is used.
            if (_verts==null) {
                box = GetComponent<BoxCollider> ();
                if (box) {
                    float halfSizeX = box.size.x * 0.5f;
                    float halfSizeY = box.size.y * 0.5f;
                    float centerX = box.center.x;
                    float centerY = box.center.y;
                    _verts = new Vector2[]{
                            new Vector2 (centerX - halfSizeX, centerY - halfSizeY),
                            new Vector2 (centerX - halfSizeX, centerY + halfSizeY), 
                            new Vector2 (centerX + halfSizeX, centerY + halfSizeY),
                            new Vector2 (centerX + halfSizeX, centerY - halfSizeY)
                        };
                } else {
                    // currently this class is tied to having a box collider...
                    _verts = new Vector2[]{
                            new Vector2 (-0.5f,-0.5f),
                            new Vector2 (-0.5f,0.5f),
                            new Vector2 (0.5f,0.5f),
                            new Vector2 (0.5f,-0.5f)
                        };
                }
            }
            return _verts;
        }
    }

    public Charge deliverCharge = Charge.Negative;
    public float playerChargeDuration;
    private exSpriteAnimation zap;
    private exSprite zapSprite;
    private VoltWalkerSounds localSoundConfig;
    private AudioSourcePool audioSources;
    private VoltWalkerAnimationController vAnimationController;
    private bool checkTargetCollisions;
    private float lastOnTriggerStayTime;
    private float _targetDuration;
    private bool needTurnLeft;
    private bool needTurnRight;
    private Attractor deliveryTarget;

    public void stepSound ()
    {
        // If the pool is busy, the sound is dropped rather than queued.
        if (!audioSources.Busy ()) {
            SoundConfig.play (audioSources.GetIdle (), localSoundConfig.footsteps, SoundPriority.NearbyObject (localTransform.position), sceneSounds);
        }
    }

    public void OnCollisionEnter (Collision collision)
    {
        if (!audioSources.Busy ()) {
            SoundConfig.play (audioSources.GetIdle (), localSoundConfig.impactGround, SoundPriority.Impact (localTransform.position), sceneSounds);
        }
        Target (collision.gameObject);
    }

    public float targetDuration {
        get {
            // This is computed once, on first use, as the deliver clip length plus the turn clip
            // length plus 0.1 s. For example, 1.2 s and 0.5 s give 1.8 s.
            if (_targetDuration == 0) {
                _targetDuration = vAnimationController.Length (VoltWalkerAnimations.deliver) + vAnimationController.Length (MonsterAnimations.turn) + 0.1f;
            }
            return _targetDuration;
        }
    }

    public void OnTriggerEnter (Collider collider) {
        var chargeHand = collider.GetComponent<StaffChargeHand> ();
        if (chargeHand) {
            Die (CauseOfDeath.KillZone);
        }
    }

    public void OnCollisionStay (Collision collision)
    {
        // Only one stay contact is handled per window. The flag is cleared here and is set again
        // by FixedUpdate once targetDuration has passed since lastOnTriggerStayTime.
        if (!checkTargetCollisions)
            return;

        lastOnTriggerStayTime = Time.time;
        checkTargetCollisions = false;
        Target (collision.gameObject);
    }

    public override void OnFrontContact ()
    {
        if (state == CharacterState.Walking)
            Turn ();
        // While delivering, the turn is deferred to EndDeliver. A negative localScale.x queues a
        // right turn and a positive one queues a left turn.
        if (state == CharacterState.Delivering) {
            if(transform.localScale.x < 0) {
                needTurnRight = true;
            } else {
                needTurnLeft = true;
            }
        }
    }

    public override void OnAirborne ()
    {
        if (!audioSources.Busy ()) {
            SoundConfig.play (audioSources.GetIdle (), localSoundConfig.fold, SoundPriority.NearbyObject (localTransform.position), sceneSounds);
        }
    }

    public override void OnUnfolding ()
    {
        if (!audioSources.Busy ()) {
            SoundConfig.play (audioSources.GetIdle (), localSoundConfig.unfold, SoundPriority.NearbyObject (localTransform.position), sceneSounds);
        }
    }

    public override void OnTurning ()
    {
    }

    public void Target (GameObject o)
    {
        if (state == CharacterState.Dying)
            return;

        var attractor = o.GetComponent<Attractor> ();
        var player = o.GetComponent<Player> ();
        // && binds tighter than ||. The object needs an Attractor, and then either the attractor
        // is chargeable with a different charge, or the object is a player who can be
        // force-charged and has either no grace period or a different charge. A Player with no
        // Attractor never qualifies.
        if (attractor && (attractor.chargeable && deliverCharge != attractor.charge || player && player.CanGetForceCharged () && (player.forcedChargeGracePeriod == 0 || deliverCharge != attractor.charge))) {
            // The animation starts only when entering Delivering, so repeated targets do not
            // restart it.
            if (state != CharacterState.Delivering) {
                vAnimationController.Play (VoltWalkerAnimations.deliver);
                state = CharacterState.Delivering;
            }
            deliveryTarget = attractor;
            Deliver ();
        }
    }

    public void Deliver ()
    {
        if (deliveryTarget) {
            var player = deliveryTarget.GetComponent<Player> ();
            // A player gets a timed force charge and remains the delivery target when
            // playerChargeDuration is nonzero. In every other case the attractor's charge is set
            // and the target is cleared.
            if (player && playerChargeDuration != 0) {
                player.SetForceCharge (deliverCharge, playerChargeDuration);
            } else {
                deliveryTarget.SetCharge (deliverCharge);
                deliveryTarget = null;
            }
            SoundConfig.play (audioSources.GetIdle (), localSoundConfig.deliverCharge, deliverCharge, SoundPriority.NearbyObject (localTransform.position), sceneSounds);
        }
    }

    public void EndDeliver ()
    {
        // Both queued flags lead to the same Turn call, and both are reset together.
        if (needTurnLeft || needTurnRight) {
            needTurnLeft = needTurnRight = false;
            Turn ();
        } else {
            state = CharacterState.Idle;
            StartWalking ();
        }
    }

    public override void Awake() {
        base.Awake ();

        foreach (var t in GetComponentsInChildren<Transform>()) {
            // Both components are taken from the same child. Once either one is found, no later
            // child replaces them.
            if (!zap && !zapSprite && t.gameObject != gameObject) {
                zap = t.GetComponent<exSpriteAnimation> ();
                zapSprite = t.GetComponent<exSprite> ();
            }
        }

        localSoundConfig = SoundConfig.config.voltWalker;
        audioSources = GetComponent<AudioSourcePool> ();

        // The as-cast yields null if the inherited controller is of another type.
        vAnimationController = animationController as VoltWalkerAnimationController;
    }

    public void OnDestroy() {
        // This releases the sound config taken from SoundConfig in Awake.
        localSoundConfig.Release ();
    }

    public override void Start() {
        base.Start ();

        // A dedicated looping source plays the maintainCharge sound for deliverCharge from Start
        // onward.
        var maintainChargeSoundCall = audioSources.GetUnshared ();
        maintainChargeSoundCall.loop = true;
        SoundConfig.play (maintainChargeSoundCall, localSoundConfig.maintainCharge, deliverCharge, 1, 1.0f, SoundPriority.NearbyObject (localTransform.position), sceneSounds);
    }

    public override void FixedUpdate ()
    {
        base.FixedUpdate ();
        if (lastOnTriggerStayTime + targetDuration < Time.time)
            checkTargetCollisions = true;
    }

    override public bool Die (CauseOfDeath cod)
    {
        return Die (cod,false);
    }

    /// <summary>
    /// force is ignored and the result is always true. Calls made while already Dying do not start
    /// a second coroutine.
    /// </summary>
    override public bool Die (CauseOfDeath cod, bool force)
    {
        if (state != CharacterState.Dying) {
            state = CharacterState.Dying;
            StartCoroutine (DeathAnimation ());
        }
        return true;
    }

    public IEnumerator DeathAnimation ()
    {
        vAnimationController.Play (VoltWalkerAnimations.die);
        // The zap child's sprite is enabled and its die clip runs alongside the body's die
        // animation before the wait.
        zapSprite.enabled = true;
        zap.Play ("die");
        yield return vAnimationController.WaitForDieAnimation ();
        // After the wait, the SpawnerChild, if there is one, is told to die immediately, and then
        // the object is destroyed.
        SpawnerChild spawner_child = gameObject.GetComponent<SpawnerChild> ();
        if (spawner_child) {
            spawner_child.DieImmediately ();
        }
        Destroy(gameObject);
    }
}
