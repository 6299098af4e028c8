/*
 * Drives a boss eye. When woken the pupil slides out, the iris jitters to random offsets with a
 * twitch sound, and the object turns its z angle toward the player or a directed target. The pupil
 * disk can also grow or shrink while the iris spins. Update reads flags that the public methods
 * and coroutines set, so changes take effect on the next frame. Timed work runs as self-restarting
 * coroutines; StopMostCoroutines cancels them all and restarts only the jitter loop, and Update
 * does nothing until StartMovement is called.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class OrbPupil : SceneBehaviour
{
    public Transform diskAnchor;
    public Transform pupilDisk;
    public Transform irisDiskAnchor;
    public Transform irisDisk;
    public float irisRotationSpeed;
    public AudioSource irisAudioSource;
    public float wakeUpSpeed;
    public Transform directedTarget;
    public Animation directedTargetAnimation;
    public GameObject voltWalkerPrefab;
    public Transform spawnTarget;
    public float reducedLookAtSpeed;
    /// <summary>
    /// Local x/y that the iris anchor moves toward; JitterPupil sets it and Update shrinks it once
    /// per target.
    /// </summary>
    private Vector2 irisTarget;
    [HideInInspector]
    public float normDist;
    private bool isAwake;
    private bool isWakingUp;
    private bool jitterPupil;
    private bool lookAtPlayer;
    private bool lookAtTargetInstead;
    private float lookAtSpeed;
    public float lookAtMagnitude;
    private float standardPupilSize;
    /// <summary>
    /// Set after the iris first reaches irisTarget, so the 65% pullback happens only once per
    /// jitter target.
    /// </summary>
    private bool secondTarget;
    private float previousAngle;
    /// <summary>
    /// Set by StopMostCoroutines; while it is true, Update shrinks an enlarged pupil instead of
    /// moving the iris or turning.
    /// </summary>
    private bool pupilQuickReset;
    private bool pupilIsNormalSize;
    /// <summary>
    /// Captured in Awake, so the LookAtMovement methods scale from the configured value instead of
    /// compounding.
    /// </summary>
    private float lookAtMagOrigVal;
    private float lookAtSpeedOrigVal;
    private OrbSounds localSoundConfig;
    private SceneSounds sceneSounds;
    private AudioSourcePool audioSources;

    public OrbPupil()
    {
        this.irisRotationSpeed = 4f;
        this.wakeUpSpeed = 5f;
        this.reducedLookAtSpeed = 0.33f;
        this.irisTarget = new Vector2(0f, 0f);
        this.lookAtSpeed = 0.005f;
        this.lookAtMagnitude = 0.8f;
        this.standardPupilSize = 0.4666f;
        this.pupilIsNormalSize = true;
    }

    public void Awake()
    {

        this.audioSources = GetComponent<AudioSourcePool>();
        this.localSoundConfig = SoundConfig.config.orb;

        this.lookAtSpeedOrigVal = lookAtSpeed;
        this.lookAtMagOrigVal = lookAtMagnitude;

        // Order matters: normDist and standardPupilSize are read from the scene setup before
        // ResetPupilPosition zeroes the anchor x.
        this.normDist = diskAnchor.localPosition.x;
        this.standardPupilSize = pupilDisk.localScale.x;
        ResetPupilPosition();
        // The jitter loop starts now, but it only picks random targets once jitterPupil is set at
        // the end of wake-up, so this first run plays no sound before Start sets sceneSounds.
        StartCoroutine(JitterPupil());
    }

    public void Start()
    {
        this.sceneSounds = transform.root.GetComponent<SceneSounds>();
    }

    public void StartMovement()
    {

        // The anchor goes back to x 0 and the eye faces its target, so the wake-up slide starts
        // from a known pose.
        ResetPupilPosition();
        isAwake = true;
        isWakingUp = true;
    }

    public void Reset()
    {

        // StopMostCoroutines sets pupilQuickReset, so it must run before that flag is cleared
        // below; it also cancels pending resizes and delayed spawns.
        StopMostCoroutines();
        ResetPupilPosition();
        this.pupilQuickReset = false;
        this.secondTarget = false;
        this.isAwake = false;
        this.isWakingUp = false;
        this.jitterPupil = false;
        this.lookAtPlayer = false;
        this.lookAtTargetInstead = false;
        this.lookAtSpeed = 0.005f;
        this.lookAtMagnitude = 0.8f;
        this.irisTarget = new Vector2(0f, 0f);
        this.previousAngle = 0;

        this.pupilDisk.localScale = new Vector3(0.4666f, pupilDisk.localScale.y, pupilDisk.localScale.z);
        this.pupilDisk.localScale = new Vector3(pupilDisk.localScale.x, 0.4666f, pupilDisk.localScale.z);
        this.pupilIsNormalSize = true;
    }

    public void Update()
    {

        if (this.isAwake)
        {
            if (this.isWakingUp)
            {
                // Wake-up: the anchor slides along x at wakeUpSpeed units per second until it
                // passes normDist, then is clamped there and jitter and tracking switch on.
                diskAnchor.localPosition = new Vector3(diskAnchor.localPosition.x + Time.deltaTime * this.wakeUpSpeed, diskAnchor.localPosition.y, diskAnchor.localPosition.z);

                if (diskAnchor.localPosition.x >= this.normDist)
                {
                    diskAnchor.localPosition = new Vector3(this.normDist, diskAnchor.localPosition.y, diskAnchor.localPosition.z);
                    this.isWakingUp = false;
                    this.jitterPupil = true;
                    this.lookAtPlayer = true;
                }
            }
            else if (this.pupilQuickReset)
            {
                // If the pupil was never enlarged, the flag just clears; otherwise both axes
                // shrink by 0.8 per second.
                if (this.pupilIsNormalSize)
                {
                    pupilQuickReset = false;
                }
                else
                {
                    pupilDisk.localScale = new Vector3((float)(pupilDisk.localScale.x - Time.deltaTime * 0.8), pupilDisk.localScale.y, pupilDisk.localScale.z);
                    pupilDisk.localScale = new Vector3(pupilDisk.localScale.x, (float)(pupilDisk.localScale.y - Time.deltaTime * 0.8), pupilDisk.localScale.z);
                }

                // Snaps once x is less than 0.05 above the standard size; e.g. 0.9 falls below
                // 0.5166 in about 0.48 s, then is set to the standard size.
                if (pupilDisk.localScale.x - Mathf.Abs(this.standardPupilSize) < 0.05f)
                {
                    pupilDisk.localScale = new Vector3(this.standardPupilSize, pupilDisk.localScale.y, pupilDisk.localScale.z);
                    pupilDisk.localScale = new Vector3(pupilDisk.localScale.x, this.standardPupilSize, pupilDisk.localScale.z);
                    pupilQuickReset = false;
                    pupilIsNormalSize = true;
                }
            }
            else
            {
                // Normal state: the iris anchor moves toward irisTarget at 3.5 units per second
                // and keeps its own z.
                Vector3 irisTargetMove = new Vector3(this.irisTarget.x, this.irisTarget.y, this.irisDiskAnchor.localPosition.z);
                Vector3 newIrisPos = Vector3.MoveTowards(irisDiskAnchor.localPosition, irisTargetMove, 3.5f * Time.deltaTime);

                // An unchanged position means the target was reached, so the offset is cut to 65%
                // and the iris eases back toward centre, e.g. (0.2, 0.1) becomes (0.13, 0.065).
                if (irisDiskAnchor.localPosition == newIrisPos && this.secondTarget == false)
                {
                    this.secondTarget = true;
                    this.irisTarget *= 0.65f;
                }
                else
                {
                    irisDiskAnchor.localPosition = newIrisPos;
                }

                if (this.lookAtPlayer == true)
                {
                    // Turning: the signed gap to the target angle becomes a rate in degrees per
                    // second between 20 and 40.
                    float angleNew = GetIrisPupilTarget();
                    float angleDiff = angleNew - transform.eulerAngles.z;

                    // A gap beyond ±180 has its sign flipped so the eye turns the other way, e.g.
                    // target 350 and current 10 give 340, then -340, clamped to -40. Any nonzero
                    // gap under 20 still turns at 20, so only an exact match stops the turn.
                    if (angleDiff > 180 || angleDiff < -180) { angleDiff *= -1; }
                    if (angleDiff > 40) { angleDiff = 40; }
                    else if (angleDiff < -40) { angleDiff = -40; }
                    if (angleDiff < 20 && angleDiff > 0) { angleDiff = 20; }
                    else if (angleDiff > -20 && angleDiff < 0) { angleDiff = -20; }

                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + angleDiff * Time.deltaTime);
                    previousAngle = angleNew;
                }
            }
        }
    }

    public void ResetPupilPosition()
    {

        float norm = 0;
        // Pulls the pupil anchor in to x 0, where the wake-up slide begins.
        diskAnchor.localPosition = new Vector3(norm, diskAnchor.localPosition.y, diskAnchor.localPosition.z);

        // Without a player the rotation is left as it is.
        if (Player.player)
        {
            float angleNew = GetIrisPupilTarget();
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, angleNew);
        }
    }

    public float GetIrisPupilTarget()
    {

        // Stays 0 when there is no player.
        float ang = 0;

        if (Player.player)
        {
            Vector3 target = new Vector3();
            if (this.lookAtTargetInstead)
            {
                target = directedTarget.position;
            }
            else
            {
                target = Player.player.transform.position;
            }

            float targetdist = TargetYDist(target);

            // Direction from eye to target in the xy plane: acos of the normalized x gives 0–180
            // degrees, and a target below the eye maps to 360 minus that, so the result covers
            // 0–360 like eulerAngles.z. E.g. a target straight below gives acos(0) = 90, then 270.
            Vector2 vecAng = new Vector2(target.x - this.transform.position.x, target.y - this.transform.position.y);
            vecAng.Normalize();
            ang = Mathf.Acos(vecAng.x);
            ang *= 57.29578f;
            if (targetdist < 0)
            {
                ang = 360 - ang;
            }
        }
        return ang;
    }

    public float TargetYDist(Vector3 target)
    {
        float difference = 0;
        difference = target.y - transform.position.y;
        return difference;
    }

    public IEnumerator JitterPupil()
    {
        // Each run sets one target and then starts a fresh run after 0–1 s, so one chain continues
        // until StopAllCoroutines; starting it twice would run two chains.
        if (this.jitterPupil == true)
        {
            this.secondTarget = false;
            // A random point within radius 0.25; secondTarget is cleared so Update can apply the
            // pullback again.
            this.irisTarget = UnityEngine.Random.insideUnitCircle / 4;
            SoundConfig.play(audioSources.GetIdle(), this.localSoundConfig.eyeTwitch, SoundPriority.Default, this.sceneSounds);
        }
        else
        {
            // While jitter is paused the iris is steered back to centre.
            this.irisTarget = new Vector2(0f, 0f);
        }

        yield return new WaitForSeconds(UnityEngine.Random.value);
        StartCoroutine(JitterPupil());
        yield break;
    }

    public void MakePupilLarger()
    {

        // Cleared so that a later quick reset knows it must shrink the pupil; the looping rotate
        // sound stops when the resize lands or coroutines are stopped.
        this.pupilIsNormalSize = false;
        AudioSource source = this.irisAudioSource;
        source.loop = true;
        SoundConfig.play(source, this.localSoundConfig.irisRotate, SoundPriority.Default, this.sceneSounds);
        StartCoroutine(IrisRotatorPupilEnlarger(0.9f));
    }

    public void MakePupilSmaller()
    {
        
        AudioSource source = this.irisAudioSource;
        source.loop = true;
        SoundConfig.play(source, this.localSoundConfig.irisRotate, SoundPriority.Default, this.sceneSounds);
        // Does not touch pupilIsNormalSize; the resize sets it when it lands on standardPupilSize.
        StartCoroutine(IrisRotatorPupilEnlarger(this.standardPupilSize));
    }

    public void PauseJitter()
    {
        this.jitterPupil = false;
    }

    public void ResumeJitter()
    {
        this.jitterPupil = true;
    }

    public void PauseMovement()
    {
        this.lookAtPlayer = false;
    }

    public void ResumeMovement()
    {
        this.lookAtPlayer = true;
    }

    public void LookAtMovementHalfSpeed()
    {
        lookAtMagnitude = lookAtMagOrigVal * this.reducedLookAtSpeed;
    }

    public void LookAtMovementFalling()
    {
        lookAtMagnitude = lookAtMagOrigVal / 3.5f;
    }

    public void LookAtMovementNormalSpeed()
    {
        lookAtMagnitude = lookAtMagOrigVal;
    }

    public void LookAtTarget()
    {
        this.lookAtTargetInstead = true;
    }

    public void StopLookingAtTarget()
    {
        this.lookAtTargetInstead = false;
    }

    public void FireVoltWalkers()
    {
        directedTargetAnimation.Play("EyeTargetFireVV");
        // Tracking magnitude is four times larger for one second while six walkers spawn at 0, 1/6
        // … 5/6 s under the scene root. These are coroutines, so StopMostCoroutines within that
        // second drops the remaining spawns and the division by 4.
        lookAtMagnitude *= 4;
        int i = 0;
        while (i < 6)
        {
            int reps = i;
            Delay((float)reps/6, new ActionCallable(delegate() {
                GameObject voltWalkers = (GameObject)Instantiate((UnityEngine.Object)this.voltWalkerPrefab, this.spawnTarget.position, this.voltWalkerPrefab.transform.rotation);
                voltWalkers.transform.parent = transform.root;
            }));
            i++;
        }
        Delay(1, new ActionCallable(delegate() { lookAtMagnitude /= 4; }));
    }

    public IEnumerator IrisRotatorPupilEnlarger(float targetPupilSize)
    {

        // One step per call: after at least 0.01 s the iris turns by irisRotationSpeed degrees
        // (negative while growing, positive while shrinking), both scale axes move 0.01 toward the
        // target, and another copy is started. It stops within 1% of the target; e.g. growing from
        // 0.4666 to 0.9 (tolerance 0.009) takes 43 steps and then snaps.
        yield return new WaitForSeconds(0.01f);
        float thisPupilAdd = 0.01f;

        if (targetPupilSize > pupilDisk.localScale.x)
        {
            irisDisk.eulerAngles = new Vector3(irisDisk.eulerAngles.x, irisDisk.eulerAngles.y, irisDisk.eulerAngles.z - this.irisRotationSpeed);
        }
        else
        {
            thisPupilAdd *= -1;
            irisDisk.eulerAngles = new Vector3(irisDisk.eulerAngles.x, irisDisk.eulerAngles.y, irisDisk.eulerAngles.z + this.irisRotationSpeed);
        }

        if (Mathf.Abs(targetPupilSize - pupilDisk.localScale.x) <= targetPupilSize / 100f)
        {
            this.irisAudioSource.Stop();
            pupilDisk.localScale = new Vector3(targetPupilSize, pupilDisk.localScale.y, pupilDisk.localScale.z);
            pupilDisk.localScale = new Vector3(pupilDisk.localScale.x, targetPupilSize, pupilDisk.localScale.z);
            // An exact comparison works here because MakePupilSmaller passes standardPupilSize
            // itself.
            if (targetPupilSize == this.standardPupilSize)
            {
                pupilIsNormalSize = true;
            }
        }
        else
        {
            pupilDisk.localScale = new Vector3(pupilDisk.localScale.x + thisPupilAdd, pupilDisk.localScale.y, pupilDisk.localScale.z);
            pupilDisk.localScale = new Vector3(pupilDisk.localScale.x, pupilDisk.localScale.y + thisPupilAdd, pupilDisk.localScale.z);
            StartCoroutine(IrisRotatorPupilEnlarger(targetPupilSize));
        }
    }

    public void WasHit()
    {
        // A hit cancels resizes, delayed spawns and the rotate sound, and makes Update return the
        // pupil to standard size.
        StopMostCoroutines();
    }

    public void StopMostCoroutines()
    {

        irisAudioSource.Stop();
        StopAllCoroutines();
        this.pupilQuickReset = true;
        // Only the jitter loop is restarted; Unity will not start a coroutine on an inactive
        // object.
        if (gameObject.activeInHierarchy) this.StartCoroutine(JitterPupil());
    }

    public void Delay(float delay, ICallable f)
    {
        StartCoroutine(Waiter(delay, f));
    }

    public IEnumerator Waiter(float delay, ICallable f)
    {
        yield return new WaitForSeconds(delay);
        // Runs the callable with an empty argument array once the delay has passed.
        f.Call(new object[0]);
        yield break;
    }

    public override void OnSceneExit()
    {
        Reset();
    }

    /// <summary>
    /// Adapts a C# Action to the ICallable that Delay expects; Call ignores its arguments and
    /// returns null.
    /// </summary>
    private class ActionCallable : ICallable
    {
        private readonly Action action;

        public ActionCallable(Action action)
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
