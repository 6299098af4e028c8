/*
 * Builds a charge while a StaffChargeHand collider stays in the trigger, shows it as the alpha of
 * chargeRenderer's tint, and lets it decay when no hand touches. Awake caches each shield piece's
 * local pose and renderer so that ResetPieces can restore them after Explode has knocked the
 * pieces loose. Until StartBossFight enables charging, touching the trigger only asks OrbBoss.boss
 * to start. Once the charge passes 10 while the boss is active and not rotating its shield
 * pre-boss, the pieces are launched, then frozen and hidden after shieldFallTime. OnSceneExit
 * stops coroutines and returns all this state to its starting values.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shield of the eye ball boss. It charges while the player's staff hand stays inside it
/// and explodes into falling pieces once fully charged during the boss fight.
/// </summary>
[Serializable]
public class OrbStaffReciever : SceneBehaviour
{
    public exSpriteAnimation explosion1;
    public float delaySecondExplosion = 0.3f;
    public exSpriteAnimation explosion2;
    public Renderer chargeRenderer;
    public GameObject diskPieceParent;

    public GameObject beamBlockBox;
    public Animation diskPiecesAnimation;

    public float rateOfChargeDecay = 5.0f;
    public float rateOfChargeAdd = 25.0f;
    public float shieldFallTime = 5.0f;

    public Rigidbody[] shieldPieces;
    /// <summary>
    /// Indexed in step with shieldPieces; filled in Awake and read back by ResetPieces.
    /// </summary>
    Vector3[] pieceOriginalPositions;
    Vector3[] pieceOriginalRotations;
    Renderer[] renderers;
    /// <summary>
    /// Charge level; 10 is the explosion threshold and also maps to full tint alpha, as alpha is
    /// charge / 10.
    /// </summary>
    float currentCharge = 0.0f;
    /// <summary>
    /// Set by each trigger-stay call that charges and cleared at the end of every Update, so decay
    /// runs only on frames without such a call.
    /// </summary>
    bool addCharge = false;
    /// <summary>
    /// Seconds since the last charging contact; after 0.2 s the pieces return to idle and the
    /// rumble stops.
    /// </summary>
    float timeSinceLastCharge = 0.0f;
    /// <summary>
    /// False until StartBossFight, and again after the explosion or scene exit; while false,
    /// contact only calls TryStart.
    /// </summary>
    bool canRecieve = false;
    bool isIdle = false;

    OrbSounds localSoundConfig;
    SceneSounds sceneSounds;
    AudioSourcePool audioSources;
    /// <summary>
    /// Pool source held for the looping rumble so it can be stopped on idle and on explosion.
    /// </summary>
    AudioSource activeRumble;

    public void Awake()
    {
        int checkLength = shieldPieces.Length;
        pieceOriginalPositions = new Vector3[checkLength];
        pieceOriginalRotations = new Vector3[checkLength];
        renderers = new Renderer[checkLength];
    	for(var i = 0; i < checkLength; ++i)
    	{
    		pieceOriginalPositions[i] = shieldPieces[i].transform.localPosition;
    		pieceOriginalRotations[i] = shieldPieces[i].transform.localEulerAngles;
            renderers[i] = shieldPieces[i].renderer;
        }
        audioSources = GetComponent<AudioSourcePool>();
        localSoundConfig = SoundConfig.config.orb;
        // The charge glow starts fully transparent.
        SetChargeAlpha(0);
    }

    public void Start()
    {
        // Sound context passed to SoundConfig.play for the rumble.
        sceneSounds = transform.root.GetComponent<SceneSounds>();
    }

    public void StartBossFight()
    {
        SetChargeAlpha(0);
        diskPiecesAnimation.Play("eyeShieldPieceIdle");
        canRecieve = true;
    }

    public void Update()
    {
    	timeSinceLastCharge += Time.deltaTime; 
    	// isIdle makes the switch to idle happen once per pause instead of restarting the
    	// animation every frame.
    	if (timeSinceLastCharge > 0.2f && canRecieve)
        {   
        	if(!isIdle)
        	{
        		isIdle = true;
	            diskPiecesAnimation.Play("eyeShieldPieceIdle");
	            if (activeRumble)
	            {
	                activeRumble.Stop();
	            }
            }
        }

        if (!addCharge && currentCharge > 0)
        {
            // Decay per second is rateOfChargeDecay / 8; with the default 5 that is 0.625, so a
            // full charge of 10 drains in 16 s.
            currentCharge = Mathf.Max(0, currentCharge - (rateOfChargeDecay * Time.deltaTime) / 8.0f);
            SetChargeAlpha(currentCharge / 10.0f);
        }
        addCharge = false;
    }

    public void OnTriggerStay(Collider col)
    {
        StaffChargeHand hand = col.GetComponent<StaffChargeHand>();
        if (hand)
        {
            if(canRecieve)
            {
                timeSinceLastCharge = 0;
                // Shake and rumble start only when the shake clip is not already playing, so
                // continuous contact keeps a single rumble loop.
                if(!diskPiecesAnimation["eyeShieldPieceShake"].enabled)
                {
                    diskPiecesAnimation.Play("eyeShieldPieceShake");
                    activeRumble = audioSources.GetIdle();
                    activeRumble.loop = true;
                    SoundConfig.play(activeRumble,
                                     localSoundConfig.eyeShieldRumble,
                                     SoundPriority.Default,
                                     sceneSounds);
                    float time = activeRumble.clip.length * UnityEngine.Random.value;
                    activeRumble.time = time;
                }
                addCharge = true;
                isIdle = false;
                // Each charging call adds rateOfChargeAdd * fixedDeltaTime / 3; with the default
                // 25 and a 0.02 s physics step that is about 0.167, so about 60 steps, or 1.2 s of
                // contact, reach 10.
                currentCharge += (rateOfChargeAdd * Time.fixedDeltaTime) / 3.0f;
                SetChargeAlpha(currentCharge / 10.0f);
                // In the editor with test mode on, the charge also doubles on each contact, after
                // the alpha was set.
                if (OrbBoss.boss.testMode && Application.isEditor)
                    currentCharge *= 2.0f;
                // Charge above 10 alone is not enough: the boss must be active and not in its
                // pre-boss shield rotation.
                if (currentCharge > 10.0f && OrbBoss.boss.bossActive && !OrbBoss.boss.rotateShieldPreBoss)
                {
                    // Cleared before exploding so later stay calls in the same contact cannot
                    // start Explode again.
                    canRecieve = false;
                    Explode();
                }
            }
            else
            {
                OrbBoss.boss.TryStart();
            }
        }
    }

    public IEnumerator StartExplosionAnimations()
    {
        if (explosion1)
            explosion1.PlayDefault();
        yield return new WaitForSeconds(delaySecondExplosion);
        if (explosion2)
            explosion2.PlayDefault();
    }

    public void ShieldPieceSmallExplosion()
    {
        OrbBoss.boss.ShieldPieceExplosionSound();
    }

    public void Explode()
    {
        StartCoroutine(StartExplosionAnimations());
        if (activeRumble)
        {
            activeRumble.Stop();
        }

        // With the collider off no more trigger-stay calls arrive, so charging stays stopped until
        // OnSceneExit re-enables it.
        collider.enabled = false;
        currentCharge = 0;
        SetChargeAlpha(0);
        StartCoroutine(WaitForAnimation());
        
    }

    public IEnumerator WaitForAnimation()
    {   
    	OrbBoss.boss.ShieldPieceExploded();

    	for (var i = 0; i < shieldPieces.Length; ++i)
        {
            shieldPieces[i].isKinematic = false;
            shieldPieces[i].useGravity = true;
            // Reparenting to the root detaches the pieces from diskPieceParent, which is
            // deactivated later; ResetPieces puts them back.
            shieldPieces[i].transform.parent = transform.root;
            // Upward force between 350 and 650, random per piece.
            Vector3 force = Vector3.up * (350.0f + 300.0f * UnityEngine.Random.value);
    		shieldPieces[i].AddForce(force);
        }
        diskPiecesAnimation.Play("eyeShieldPieceExplode");
        beamBlockBox.SetActive(false);
        // After shieldFallTime seconds the pieces are frozen where they landed and hidden.
        yield return new WaitForSeconds(shieldFallTime);
        for (var i = 0; i < shieldPieces.Length; ++i)
        {
            shieldPieces[i].useGravity = false;
            shieldPieces[i].isKinematic = true;
            shieldPieces[i].transform.parent = transform.root;
        }
        for (var i = 0; i < renderers.Length; ++i)
        {
            renderers[i].enabled = false;
        }
        diskPieceParent.SetActive(false);
    }

    public override void OnSceneExit()
    {
        // Stopping coroutines first keeps a pending WaitForAnimation from hiding the pieces after
        // they have been reset.
        StopAllCoroutines();
        ResetPieces();
        currentCharge = 0;
        SetChargeAlpha(0);
    	beamBlockBox.SetActive(true);
    	timeSinceLastCharge = 0;
        addCharge = false;
        canRecieve = false;
        collider.enabled = true;
        isIdle = false;
        diskPieceParent.SetActive(true);
    }

    public void ResetPieces()
    {
        for (var i = 0; i < shieldPieces.Length; ++i)
        {
            shieldPieces[i].isKinematic = true;
            shieldPieces[i].useGravity = false;
            // Pieces go back under diskPieceParent before the local pose captured in Awake is
            // reapplied, since that pose is applied relative to the new parent.
            shieldPieces[i].transform.parent = diskPieceParent.transform;
        }
        for (var i = 0; i < shieldPieces.Length; ++i)
        {
            shieldPieces[i].transform.localPosition = pieceOriginalPositions[i];
            shieldPieces[i].transform.localEulerAngles = pieceOriginalRotations[i];
        }
        for (var i = 0; i < renderers.Length; ++i)
        {
            renderers[i].enabled = true;
        }
        diskPiecesAnimation.Play("eyeShieldPieceReset");
    }

    public void SetChargeAlpha(float alpha)
    {
        // Clamping means any charge above 10 still shows full tint, and a negative value shows
        // none.
        alpha = Mathf.Clamp01(alpha);
        // Reading material gives this renderer its own material instance, so only its tint
        // changes.
        Color c = chargeRenderer.material.GetColor("_TintColor");
        c.a = alpha;
        chargeRenderer.material.SetColor("_TintColor", c);
    }


}
