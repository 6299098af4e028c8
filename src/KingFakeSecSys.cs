/*
 * Drives a fake king that blocks the player's staff beam and then drops the floor away. A staff
 * hit starts a deflection, and from then on Update swings a reflected beam upward from the impact
 * point each frame and picks a matching push frame, until StopDeflecting ends it. The floor is
 * released by player proximity, by FakeEnergyAttack, or when a deflection ends past a set x
 * position. A release plays an animation, drops the recorded floor pieces one by one and teleports
 * out. Saved barrier state decides whether OnSceneInit hides the floor or Reset restores it, and
 * delayed steps run as coroutines through Delay.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class KingFakeSecSys : SceneBehaviour
{
    public exSpriteAnimation sprite;
    public exSpriteAnimation impactBlast;
    public exSpriteAnimation elecSprite;
    public FakeKingSounds fakeKingSounds;
    public ParticleSystem tempKingFloorReleaseParticles;
    public Transform staffOriginPoint;
    public GameObject staffMurderBeamPrefab;
    public Transform forwardDetector;
    /// <summary>
    /// These are local x positions for forwardDetector: MoveDeflectorForward uses the max and
    /// ResetDeflector the min.
    /// </summary>
    public float maxReflectorDistance = -1.39563f;
    public float minReflectorDistance = -0.4046631f;
    public float floorReleaseDistance;
    public float floorReleaseTweenTime;
    /// <summary>
    /// The order of this array is the order in which the pieces fall. Awake builds the pose arrays
    /// to match it index by index.
    /// </summary>
    public Rigidbody[] sortedFloorPieces;
    private Vector3[] floorPiecesPositions;
    private Vector3[] floorPiecesEulers;
    private Vector3 currentImpactPosition;
    private Charge currentStaffCharge;
    /// <summary>
    /// True while a deflection is active; Update redraws the reflected beam only then.
    /// </summary>
    private bool beamUpdate;
    private StaffBeam currentStaffBeam;
    private GameObject currentStaffMurderPoint;
    private float currentDeflectAngle;
    private bool floorReleased;
    /// <summary>
    /// Gates HitByStaff. It is cleared by a floor release or the end of a deflection and set again
    /// only by Reset.
    /// </summary>
    private bool canRecieve;
    private KingSecuritySounds localSoundConfig;
    private SceneSounds sceneSounds;
    private AudioSourcePool audioSources;

    /// <summary>
    /// Inspector-serialized values replace these defaults after construction. -35 is the starting
    /// deflect angle, which Reset and ResetBeamAngle also restore.
    /// </summary>
    public KingFakeSecSys()
    {
        this.floorReleaseDistance = 5;
        this.floorReleaseTweenTime = 0.05f;
        this.currentDeflectAngle = -35;
        this.canRecieve = true;
    }

    public void Awake()
    {
        this.localSoundConfig = SoundConfig.config.kingSecurity;
        this.audioSources = this.GetComponent<AudioSourcePool>();
        // Records each floor piece's starting position and angles so Reset can put collapsed
        // pieces back.
        int len = this.sortedFloorPieces.Length;
        this.floorPiecesPositions = new Vector3[len];
        this.floorPiecesEulers = new Vector3[len];
        for (int i = 0; i < len; ++i)
        {
            this.floorPiecesPositions[i] = this.sortedFloorPieces[i].transform.position;
            this.floorPiecesEulers[i] = this.sortedFloorPieces[i].transform.eulerAngles;
        }
    }

    public void Start()
    {
        this.sceneSounds = this.transform.root.GetComponent<SceneSounds>();
        this.Reset();
    }

    public override void OnSceneInit()
    {
        SavedGame.Load(
            (SavedGameState s) =>
            {
                // With the Father barrier already open in the save, the floor stays gone: the
                // pieces are hidden and floorReleased is set.
                if ((s.openBarriers & Barrier.Father) != Barrier.None)
                {
                    this.floorReleased = true;
                    int i = 0;
                    Rigidbody[] sortedFloorPieces = this.sortedFloorPieces;
                    for (int len = sortedFloorPieces.Length; i < len; ++i)
                    {
                        sortedFloorPieces[i].gameObject.SetActive(false);
                    }
                }
            });
    }
    
    public override void OnSceneExit()
    {
        this.Reset();
    }
    
    public void Reset()
    {
        SavedGame.Load(
            (SavedGameState s) =>
            {
                // Pieces are restored only while the Father barrier is still closed. They are made
                // kinematic without gravity, reactivated and moved back to their recorded
                // positions and angles.
                if ((s.openBarriers & Barrier.Father) == Barrier.None)
                {
                    int len = this.sortedFloorPieces.Length;
                    for (int i = 0; i < len; i++)
                    {
                        this.sortedFloorPieces[i].isKinematic = true;
                        this.sortedFloorPieces[i].useGravity = false;
                        this.sortedFloorPieces[i].gameObject.SetActive(true);
                        this.sortedFloorPieces[i].transform.position = this.floorPiecesPositions[i];
                        this.sortedFloorPieces[i].transform.eulerAngles = this.floorPiecesEulers[i];
                    }
                }
            });
        // Everything from here runs whatever the save says. The detector stays hidden until
        // Appear, staff hits are accepted again, and the deflect angle returns to -35.
        this.forwardDetector.gameObject.SetActive(false);
        this.floorReleased = false;
        this.canRecieve = true;
        this.Play("Blank");
        this.impactBlast.Stop();
        this.impactBlast.SetDefaultSprite();
        this.currentDeflectAngle = -35;
        this.fakeKingSounds.ResetSounds();
    }

    public void Update()
    {
        if (this.beamUpdate)
        {
            this.FakeStaffRay();
            // Dividing by 30 and then by 0.1111 is about multiplying by 0.3. So -35 gives 10.5,
            // truncated to 10, and frame 10 - 10 = 0. Likewise -15 gives 4.5, then 4, then frame
            // 6, and an angle near 0 gives frame 10, clamped to 9. As the beam rises, the push
            // animation advances.
            int deflectSteps = checked((int)(this.currentDeflectAngle * -1f / 30f / 0.11111111f));
            int curDeflect = Mathf.Clamp(10 - deflectSteps, 0, 9);
            this.sprite.Play("DeflectHoldPush");
            // The animation is paused so only SetFrame moves it, and the electric overlay is held
            // on the same frame.
            this.sprite.Pause();
            this.sprite.SetFrame("DeflectHoldPush", curDeflect);
            this.elecSprite.SetFrame("DeflectHoldPush-Elec", curDeflect);
        }
        // Player.player is checked first because there may be no player. Within
        // floorReleaseDistance, 5 by default, the floor drops once.
        if (!this.floorReleased && Player.player && Vector3.Distance(Player.player.transform.position, this.transform.position) < this.floorReleaseDistance)
        {
            this.ReleaseFloor();
        }
    }
    
    public void Appear()
    {
        this.Play("TeleportIn");
        this.fakeKingSounds.TeleportInSound();
        // After the teleport-in animation's length, the sprite goes to KingIdle unless IsPlaying
        // with an empty name reports true. The forward detector is switched on only at that point.
        this.Delay(
            this.sprite.GetAnimation("TeleportIn").length,
            new ActionCallable(() =>
            {
                if (!this.sprite.IsPlaying(string.Empty))
                {
                    this.sprite.Play("KingIdle");
                }
                this.forwardDetector.gameObject.SetActive(true);
            }));
    }
    
    public void FakeEnergyAttack()
    {
        this.ReleaseFloor();
    }
    
    public void ReleaseFloor()
    {
        // floorReleased makes this a one-shot, and clearing canRecieve makes HitByStaff ignore the
        // staff from here on.
        if (!this.floorReleased)
        {
            this.Play("FakeKingReleaseFloor");
            this.canRecieve = false;
            this.floorReleased = true;
            // The actual drop comes 0.4 s into the animation, and idle resumes once the full
            // animation length has passed.
            this.Delay(
                0.4f,
                new ActionCallable(() => 
                {
                    this.ActualFloorRelease();
                }));
            this.Delay(
                this.sprite.GetAnimation("FakeKingReleaseFloor").length,
                new ActionCallable(() => this.sprite.Play("KingIdle")));
        }
    }
    
    public void ActualFloorRelease()
    {
        // Sound, particles and the staggered drop start together. The teleport out follows three
        // seconds later, whatever the number of pieces.
        SoundConfig.play(
            this.audioSources.GetIdle(), 
            this.localSoundConfig.floorBreak, 
            SoundPriority.Default, 
            sceneSounds);
        this.tempKingFloorReleaseParticles.Play();
        this.StartCoroutine(this.ControlledFloorRelease());
        this.Delay(
            3,
            new ActionCallable(() =>
            {
                this.TeleportOut();
            }));
    }
    
    public void TeleportOut()
    {
        this.fakeKingSounds.TeleportOutSound();
        this.Play("TeleportOut");
    }
    
    /// <summary>
    /// Hands each piece to physics in array order, one every floorReleaseTweenTime. With the 0.05 s
    /// default, twenty pieces start falling over about one second.
    /// </summary>
    public IEnumerator ControlledFloorRelease()
    {
        Rigidbody[] sortedFloorPieces = this.sortedFloorPieces;
        for (int i = 0, len = sortedFloorPieces.Length; i < len; i++)
        {
            sortedFloorPieces[i].isKinematic = false;
            sortedFloorPieces[i].useGravity = true;
            yield return new WaitForSeconds(this.floorReleaseTweenTime);
        }
    }
    
    public void HitByStaff(bool fromBack, Vector3 staffImpactPosition, Charge charge)
    {
        if (this.canRecieve)
        {
            // Stopping every coroutine on this behaviour also cancels pending Delay callbacks
            // before the deflection starts.
            this.StopAllCoroutines();
            this.DeflectStaffAttack(staffImpactPosition, charge);
        }
    }
    
    public void DeflectStaffAttack(Vector3 staffImpactPosition, Charge charge)
    {
        this.currentImpactPosition = staffImpactPosition;
        // The blast sits 0.2 behind the impact along x, mirrored by the facing sign, 0.1 higher
        // and 0.15 less in z. An impact at (10, 2, 0) puts it at (9.8, 2.1, -0.15) when facing
        // right and at (10.2, 2.1, -0.15) when facing left.
        float blastOffsetX = 0.2f;
        if (!(this.transform.localScale.x >= 0))
        {
            blastOffsetX = -0.2f;
        }
        this.impactBlast.transform.position = 
            new Vector3(staffImpactPosition.x - blastOffsetX, staffImpactPosition.y + 0.1f, staffImpactPosition.z - 0.15f);
        this.currentStaffCharge = charge;
        // Only the first hit of a deflection plays DeflectStart, the blast and the block sound,
        // and turns on beamUpdate; later hits just refresh the impact point and charge.
        if (!this.beamUpdate)
        {
            this.Play("DeflectStart");
            this.currentImpactPosition = staffImpactPosition;
            this.currentStaffCharge = charge;
            this.beamUpdate = true;
            this.impactBlast.PlayDefault();
            this.fakeKingSounds.BlockStaffSound();
        }
    }
    
    /// <summary>
    /// Keeps the reflected beam's origin on the staff's current impact point, which FakeStaffRay
    /// reads each frame.
    /// </summary>
    public void UpdateStaffPosition(Vector3 staffImpactPosition)
    {
        this.currentImpactPosition = staffImpactPosition;
    }
    
    public void StopDeflecting()
    {
        // The DeflectEnd check keeps repeated calls from restarting the end animation. Staff hits
        // then stay refused until Reset.
        if (!this.sprite.IsPlaying("DeflectEnd"))
        {
            this.canRecieve = false;
            this.fakeKingSounds.StopBlockStaffSound();
            this.impactBlast.Stop();
            this.impactBlast.SetDefaultSprite();
            this.Play("DeflectEnd");
            this.elecSprite.Stop();
            this.elecSprite.Play("Blank-Elec");
            this.beamUpdate = false;
            this.ResetDeflector();
            this.ResetBeam();
            // beamUpdate is already false, so the angle reset 0.9 s later does not compete with
            // FakeStaffRay.
            this.StartCoroutine(this.ResetBeamAngle());
            // Past this x position, the end of a deflection also releases the floor. ReleaseFloor
            // ignores the call if the floor is already released.
            if (Player.player && Player.player.transform.position.x > 1483.3f)
            {
                this.ReleaseFloor();
            }
        }
    }
    
    /// <summary>
    /// Only the local x of forwardDetector changes, so its other coordinates keep their scene
    /// values.
    /// </summary>
    public void MoveDeflectorForward()
    {
        Vector3 localPosition = this.forwardDetector.transform.localPosition;
        localPosition.x = this.maxReflectorDistance;
        this.forwardDetector.transform.localPosition = localPosition;
    }
    
    public void ResetDeflector()
    {
        Vector3 localPosition = this.forwardDetector.transform.localPosition;
        localPosition.x = this.minReflectorDistance;
        this.forwardDetector.transform.localPosition = localPosition;
    }
    
    public IEnumerator ResetBeamAngle()
    {
        // Writes the angle back to the staff origin as well, so the next deflection starts its
        // sweep from -35.
        yield return new WaitForSeconds(0.9f);
        this.beamUpdate = false;
        this.currentDeflectAngle = -35;
        Vector3 eulers = this.staffOriginPoint.eulerAngles;
        eulers.z = this.currentDeflectAngle;
        this.staffOriginPoint.eulerAngles = eulers;
    }
    
    public void ResetBeam()
    {
        if (this.currentStaffBeam)
        {
            UnityEngine.Object.Destroy(this.currentStaffBeam.gameObject);
        }
        if (this.currentStaffMurderPoint)
        {
            UnityEngine.Object.Destroy(this.currentStaffMurderPoint);
        }
    }
    
    public void FakeStaffRay()
    {
        Vector3 eulers = this.staffOriginPoint.eulerAngles;
        eulers.z = this.currentDeflectAngle;
        this.staffOriginPoint.eulerAngles = eulers;
        // The angle rises 45 degrees per second until it passes -0.3, so from -35 the sweep takes
        // about 0.77 s. The check comes before the step, so the last frame can land slightly above
        // -0.3.
        if (!(this.currentDeflectAngle > -0.3f))
        {
            this.currentDeflectAngle += 45 * Time.deltaTime;
        }
        // A negative x scale means the king faces left, so the origin is yawed 180 degrees to
        // mirror the beam; otherwise the yaw is set to zero.
        if (!(this.transform.localScale.x >= 0))
        {
            float flippedYaw = 180;
            Vector3 flipped = this.staffOriginPoint.eulerAngles;
            flipped.y = flippedYaw;
            this.staffOriginPoint.eulerAngles = flipped;
        }
        else
        {
            int unflippedYaw = 0;
            Vector3 unflipped = this.staffOriginPoint.eulerAngles;
            unflipped.y = unflippedYaw;
            this.staffOriginPoint.eulerAngles = unflipped;
        }
        // The beam starts at the impact point and runs along the origin's local left, which the z
        // tilt and yaw set above turn into the reflected direction.
        this.staffOriginPoint.position = this.currentImpactPosition;
        Vector3 position = this.staffOriginPoint.position;
        Vector3 direction = this.staffOriginPoint.TransformDirection(Vector3.left);
        RaycastHit rh = default(RaycastHit);
        RaycastHit hit = rh;
        // An existing beam is recast. Otherwise a new one is created under this object's parent
        // using the parent's scale. hit is filled through ref and used only when raycastFail is
        // false.
        if (this.currentStaffBeam)
        {
            this.currentStaffBeam.Raycast(this.transform.localScale, position, direction, ref hit, this.currentStaffCharge, 4865);
        }
        else
        {
            this.currentStaffBeam = StaffBeam.CreateBeam(this.transform.parent, this.transform.parent.localScale, position, direction, ref hit, this.currentStaffCharge);
        }
        if (!this.currentStaffBeam.raycastFail)
        {
            // The murder point prefab is spawned once per beam, on layer 11, scaled 0.5 by 0.5 and
            // parented to the staff origin. It is then moved to the hit point every frame, and
            // ResetBeam destroys it along with the beam.
            if (!this.currentStaffMurderPoint)
            {
                this.currentStaffMurderPoint = (GameObject)UnityEngine.Object.Instantiate(this.staffMurderBeamPrefab, this.transform.position, this.transform.rotation);
                this.currentStaffMurderPoint.layer = 11;
                this.currentStaffMurderPoint.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                this.currentStaffMurderPoint.transform.parent = this.staffOriginPoint;
            }
            this.currentStaffMurderPoint.transform.position = hit.point;
            Debug.DrawLine(position, hit.point, Color.green, 0.05f);
        }
    }
    
    /// <summary>
    /// Plays the main animation and also the overlay of the same name with an -Elec suffix, such as
    /// TeleportIn-Elec for TeleportIn, when elecSprite has one. This keeps both in step.
    /// </summary>
    public void Play(string name)
    {
        this.sprite.Play(name);
        string name_ = name + "-Elec";
        if (this.elecSprite.GetAnimation(name_) != null)
        {
            this.elecSprite.Play(name_);
        }
    }
    
    /// <summary>
    /// Runs f after waitFor seconds in a coroutine on this behaviour, so the StopAllCoroutines in
    /// HitByStaff cancels it.
    /// </summary>
    public void Delay(float waitFor, Boo.Lang.ICallable f)
    {
        this.StartCoroutine(this.Waiter(waitFor, f));
    }
    
    public IEnumerator Waiter(float waitFor, Boo.Lang.ICallable f)
    {
        yield return new WaitForSeconds(waitFor);
        f.Call(new object[] { });
    }

    /// <summary>
    /// Wraps a plain Action as a Boo ICallable for Delay. Call ignores its arguments and returns
    /// null.
    /// </summary>
    private sealed class ActionCallable : Boo.Lang.ICallable
    {
        private readonly Action action;

        public ActionCallable(Action action)
        {
            this.action = action;
        }

        public object Call(object[] args)
        {
            this.action();
            return null;
        }
    }
}
