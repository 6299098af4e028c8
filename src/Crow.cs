/*
 * Runs the crow boss fight. StartBossFight plays the takeoff clip and schedules DoSomething
 * through DelayNextAttack and WaitAndThen. DoSomething picks a fly or a wind-blow attack towards
 * the player's side of pointOfOrigin. Each BirdAttack then schedules the next DoSomething after
 * its clip plus a random delay, which keeps the loop going. CrowBehind reports hits to GotHit:
 * each of the first two hits starts the debris special attack and shortens later waits, and the
 * third hit plays the death clip. The blow, flap, spawn and debris methods are not called within
 * this class.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Crow : MonoBehaviour
{
    public WindFieldCommander windLeft;

    public WindFieldCommander windRight;

    public WindFieldCommander windMiddle;

    public ParticleSystem blowLeftParticle;

    public ParticleSystem wingBeatParticle;

    public ParticleSystem onHitParticle;

    public ParticleSystem deathExplosion;

    public CrowBehind _crowBehind;

    public bool canKickPlayerOffLedges;

    public GameObject[] debrisArray;

    public Transform pointOfOrigin;

    public CrowAnimate mainCrowAnimate;

    public OLDLightningController lightningManager;

    public GameObject FallingDebrisPrefab;

    private Animation FlyBy;

    private Animation Flap;

    private System.Random rand;

    private float waitForFloat;

    /// <summary>
    /// Stores the last attack kind and whether it was the second in a row. DoSomething uses this to
    /// block a third consecutive fly or wind attack.
    /// </summary>
    private Attack previousAttack;

    private bool hasAttacked;

    private bool right;

    private bool isHoldingDebris;

    private bool canGetHit;

    private bool nextAttackIsSpecial;

    private bool movingToCenter;

    private GameObject attachedDebris;

    private float previousAnimation;

    private Player player;

    /// <summary>
    /// Counts accepted hits. It shortens the random attack delay and GetIdleTime, and reaching 3
    /// calls Die.
    /// </summary>
    private int deathCounter;

    private float difficulty;

    private bool bossFightHasStarted;

    private bool hasFiredMegaWind;

    private bool lookAtPlayer;

    private bool attacking;

    private bool isIdle;

    public Crow()
    {
        lookAtPlayer = true;
    }

    public void Awake()
    {
        rand = new System.Random();
        _crowBehind.parent = this;
        canGetHit = true;
        nextAttackIsSpecial = false;
        hasFiredMegaWind = false;
    }

    public void StartBossFight()
    {
        attacking = false;
        animation.Play("BirdStart2");
        mainCrowAnimate.TakeOff();
        // The int cast drops the fraction of the clip length, so 2.7 s becomes 2 before the random
        // extra seconds are added.
        DelayNextAttack((int)animation["BirdStart2"].length, true);
        bossFightHasStarted = true;
        previousAttack = Attack.None;
        canGetHit = true;
        // Debris still attached from an earlier attempt is destroyed so the restarted fight begins
        // empty-handed.
        if (isHoldingDebris)
        {
            Debug.LogWarning("Had to destroy debris left over from last time");
            UnityEngine.Object.Destroy(attachedDebris);
        }
        isHoldingDebris = false;
        nextAttackIsSpecial = false;
        difficulty = 3f;
        deathCounter = 0;
    }

    public void ResetBossFight()
    {
        animation.Stop();
        blowToTheLeftStop();
        blowToTheRightStop();
        windLeft.ResetAllWinds();
        windRight.ResetAllWinds();
        windMiddle.ResetAllWinds();
        // Flips the bird if needed so that _crowBehind is not to its right, then returns it to
        // pointOfOrigin.
        checkIfBirdNeedsDirChange(true);
        transform.position = pointOfOrigin.position;
        bossFightHasStarted = false;
    }

    public void StopBossFight()
    {
        StopAllCoroutines();
        bossFightHasStarted = false;
        animation.Stop();
        blowToTheLeftStop();
        blowToTheRightStop();
    }

    public void FixedUpdate()
    {
        if (bossFightHasStarted)
        {
            // Both calls run: StopBossFight cancels the pending attack coroutine, and
            // ResetBossFight returns the bird to its start position.
            if (!Player.player)
            {
                StopBossFight();
                ResetBossFight();
            }
            // Whenever no clip is playing, the bird falls back to idle and turns towards the
            // player. This repeats every physics step until another clip starts.
            if (!animation.isPlaying)
            {
                isIdle = true;
                mainCrowAnimate.Idle();
                animation.CrossFade("birdIdle1", 0.3f);
                TurnTowardsPlayer();
            }
        }
    }

    private void DoSomething()
    {
        Debug.Log("Doing something");
        player = Player.player;
        if (!player) return;
        if (!attacking)
        {
            isIdle = false;
            attacking = true;
            // System.Random.Next excludes its upper bound, so attackChoice is 1 or 2.
            int attackChoice = rand.Next(1, 3);
            // After the second hit, the first call here only sets hasFiredMegaWind and
            // reschedules; no clip starts. If the chosen kind is blocked by previousAttack, the
            // final else also just reschedules.
            if (deathCounter == 2 && !hasFiredMegaWind) { hasFiredMegaWind = true; DelayNextAttack(0, true); } else if (attackChoice == 1 && previousAttack != Attack.FlySecond)
            {
                // A player to the right of pointOfOrigin gets the rightward variant. An equal x
                // counts as left.
                if (!(player.transform.position.x <= pointOfOrigin.position.x))
                {
                    BirdAttack("birdMoveRight1", 2f, true);
                    mainCrowAnimate.Fly();
                }
                else
                {
                    BirdAttack("birdMoveLeft1", 2f, false);
                    mainCrowAnimate.Fly();
                }
                // A repeated fly turns FlyFirst into FlySecond. For example, fly then fly sets
                // FlySecond, so a third roll of 1 falls through to a plain reschedule. Any other
                // previous attack restarts the count at FlyFirst.
                if (previousAttack == Attack.FlyFirst) previousAttack = Attack.FlySecond; else previousAttack = Attack.FlyFirst;
            }
            else if (attackChoice == 2 && previousAttack != Attack.WindSecond)
            {
                if (!(player.transform.position.x <= pointOfOrigin.position.x)) BirdAttack("birdBlowRight1", 2f, true); else BirdAttack("birdBlowLeft1", 2f, false);
                if (previousAttack == Attack.WindFirst) previousAttack = Attack.WindSecond; else previousAttack = Attack.WindFirst;
            }
            else DelayNextAttack(0, true);
        }
    }

    private void DelayNextAttack(int nextWait, bool useRandom)
    {
        // Next(1, 5 - deathCounter) adds 1–4 seconds with no hits, 1–3 after one hit and 1–2 after
        // two.
        if (useRandom) nextWait += rand.Next(1, 5 - deathCounter);
        StartCoroutine(WaitAndThen(
            nextWait,
            new CallableAction(() => {
                // Cleared first because DoSomething does nothing while attacking is set.
                attacking = false;
                DoSomething();
            })
        ));
    }

    private void BirdAttack(string anim, float crossfadeTime, bool direction)
    {
        lookAtPlayer = false;
        animation.CrossFade(anim, crossfadeTime);
        checkIfBirdNeedsDirChange(direction);
        // Scheduling the next attack here is what chains one attack to the next.
        DelayNextAttack((int)animation[anim].length, true);
    }

    public void BirdSpecialAttack()
    {
        attacking = true;
        player = Player.player;
        if (player)
        {
            // Cancels every pending coroutine on this object, including the scheduled next attack,
            // so the debris sequence runs uninterrupted.
            StopAllCoroutines();
            animation.CrossFade("birdFetchDebris1", 2f);
            StartCoroutine(WaitAndThen(
                animation["birdFetchDebris1"].length,
                new CallableAction(() => {
                    // This is the only place canGetHit is set back to true after a hit. The bird
                    // therefore ignores hits until the fetch clip finishes, and BirdAttack then
                    // resumes the attack loop.
                    canGetHit = true;
                    BirdAttack("birdDebrisRainDown", 0.2f, false);
                })
            ));
        }
    }

    public float GetIdleTime()
    {
        // Gives 4 seconds with no hits, down to 1 second after three.
        return 4f - deathCounter;
    }

    public void GotHit()
    {
        if (canGetHit)
        {
            onHitParticle.Play();
            Debug.Log("Got hit");
            deathCounter = deathCounter + 1;
            // The third accepted hit plays the death clip. The first and second hits start the
            // debris special attack instead.
            if (deathCounter == 3) Die();
            else {
                BirdSpecialAttack();
                difficulty = difficulty - 1f;
            }
            // Cleared after every accepted hit, so repeated trigger callbacks from CrowBehind
            // count only once.
            canGetHit = false;
        }
    }

    private void TurnTowardsPlayer()
    {
        player = Player.player;
        if (!player) return;
        if (!(player.transform.position.x <= transform.position.x)) checkIfBirdNeedsDirChange(true); else checkIfBirdNeedsDirChange(false);
    }

    private void checkIfBirdNeedsDirChange(bool way)
    {
        if (way)
        {
            // Flips only when _crowBehind lies to the right of the bird, leaving it on the left
            // afterwards. The false branch mirrors this rule.
            if (!(_crowBehind.transform.position.x <= transform.position.x)) changeBirdDirection();
        }
        else if (!(_crowBehind.transform.position.x >= transform.position.x)) changeBirdDirection();
    }

    /// <summary>
    /// Mirrors the bird and its hit and wing-beat particles by negating their x scale. The blow and
    /// hit particle y angles are toggled between two fixed values 180 degrees apart.
    /// </summary>
    private void changeBirdDirection()
    {
        float flippedX = transform.localScale.x * -1f;
        Vector3 scale = transform.localScale;
        scale.x = flippedX;
        transform.localScale = scale;
        float flippedHitX = onHitParticle.transform.localScale.x * -1f;
        Vector3 hitScale = onHitParticle.transform.localScale;
        hitScale.x = flippedHitX;
        onHitParticle.transform.localScale = hitScale;
        float flippedWingX = wingBeatParticle.transform.localScale.x * -1f;
        Vector3 wingScale = wingBeatParticle.transform.localScale;
        wingScale.x = flippedWingX;
        wingBeatParticle.transform.localScale = wingScale;
        // eulerAngles reads back in 0..360, so the -7.565 set here is read next time as 352.435.
        // That value is at least 180, so the next flip takes the else branch and sets 172.435,
        // which is below 180 again.
        if (!(blowLeftParticle.transform.eulerAngles.y >= 180f))
        {
            float blowAngle = -7.565f;
            Vector3 blowEuler = blowLeftParticle.transform.eulerAngles;
            blowEuler.y = blowAngle;
            blowLeftParticle.transform.eulerAngles = blowEuler;
            float hitAngle = 262.4392f;
            Vector3 hitEuler = onHitParticle.transform.eulerAngles;
            hitEuler.y = hitAngle;
            onHitParticle.transform.eulerAngles = hitEuler;
        }
        else
        {
            float blowAngle = 172.435f;
            Vector3 blowEuler = blowLeftParticle.transform.eulerAngles;
            blowEuler.y = blowAngle;
            blowLeftParticle.transform.eulerAngles = blowEuler;
            float hitAngle = 82.43921f;
            Vector3 hitEuler = onHitParticle.transform.eulerAngles;
            hitEuler.y = hitAngle;
            onHitParticle.transform.eulerAngles = hitEuler;
        }
    }

    public void StartFeetSparks()
    {
    }

    public void StopFeetSparks()
    {
    }

    public void FlapWings()
    {
        if (isIdle)
        {
            windMiddle.GustOfWinds(0.6f);
            wingBeatParticle.Play();
        }
    }

    public void ReEnterIdle()
    {
        windMiddle.GustOfWinds(0.8f);
        wingBeatParticle.Play();
    }

    public void blowToTheLeftStart()
    {
        blowLeftParticle.Play();
        mainCrowAnimate.BlowWindStart();
        windLeft.StartAllWinds();
    }

    public void blowToTheLeftStop()
    {
        blowLeftParticle.Stop();
        windLeft.StopAllWinds();
    }

    public void blowToTheRightStart()
    {
        blowLeftParticle.Play();
        mainCrowAnimate.BlowWindStart();
        windRight.StartAllWinds();
    }

    public void blowToTheRightStop()
    {
        blowLeftParticle.Stop();
        windRight.StopAllWinds();
    }

    public void SpawnAndAttachRandomDebris()
    {
        int debrisCount = debrisArray.Length;
        int debrisIndex = rand.Next(0, debrisCount);
        // Spawns at world point (0, -2, 0) with gravity turned off, then parents the debris to the
        // bird so it is carried along.
        GameObject debris = (GameObject)UnityEngine.Object.Instantiate(debrisArray[debrisIndex], new Vector3(0f, -2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
        debris.rigidbody.useGravity = false;
        debris.transform.parent = transform;
        attachedDebris = debris;
        // Lets StartBossFight destroy leftover debris on a restart.
        isHoldingDebris = true;
    }

    public void GetHitByLightning()
    {
    }

    public void Die()
    {
        animation.CrossFade("birdDie1", 3f);
    }

    public void RemoveBird()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public void FlyToTheRight()
    {
        mainCrowAnimate.Fly();
    }

    /// <summary>
    /// Crossfades to the named clip and calls f once that clip's length has elapsed.
    /// </summary>
    public IEnumerator AnimateThen(string animName, Boo.Lang.ICallable f)
    {
        animation.CrossFade(animName);
        yield return new WaitForSeconds(animation[animName].length);
        f.Call(new object[] {});
    }

    public IEnumerator WaitAndThen(float seconds, Boo.Lang.ICallable f)
    {
        yield return new WaitForSeconds(seconds);
        f.Call(new object[] {});
    }

    public void SpawnDebrisPiece()
    {
        UnityEngine.Object.Instantiate(FallingDebrisPrefab, transform.position, transform.rotation);
    }

    public void DestroyLampPost()
    {
        // Destroys the debris that SpawnAndAttachRandomDebris last attached.
        UnityEngine.Object.Destroy(attachedDebris);
    }

    /// <summary>
    /// The First/Second pairs count consecutive repeats of one attack kind.
    /// </summary>
    [Serializable]
    public enum Attack
    {
        None,
            FlyFirst,
            FlySecond,
            WindFirst,
            WindSecond,
            Special
	}

    [Serializable]
    public enum Direction
    {
        Left,
            Right
	}
}
