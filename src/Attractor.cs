/*
 * Makes a scene object act as a charged magnet: it finds the Rigidbody on itself or a parent,
 * exposes its box outline and size, and pushes on neighbouring attractors each physics step. In
 * Awake it registers with an AttractorProximity, whose neighbour register FixedUpdate walks to
 * compute pairwise forces, torques and glow strength. Forces on a body that owns its Rigidbody are
 * collected in shared sums that the ApplyCenteredForces coroutine applies and clears after every
 * fixed step. Charge changes come from hand triggers or the scene lifecycle and are passed on to
 * registered listeners, one of which may be the Glow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public partial class Attractor : SceneBehaviour
{
    public Charge charge;
    /// <summary>
    /// When false, OnTriggerEnter ignores hand contacts entirely.
    /// </summary>
    public bool chargeable;
    public FieldShape fieldShape;

    public float strength;

    public float visualAffectiveness;

    public bool ignoreSceneState;
    public AttractorProximity proximity;

    /// <summary>
    /// Size in world units after scaling, always non-negative; filled by UpdateVertsAndSize.
    /// </summary>
    private Vector2 _size;
    /// <summary>
    /// Rectangle corners in the transform's local space, used for hand overlap tests.
    /// </summary>
    private Vector2[] _verts;

    /// <summary>
    /// Only looked up when a Rigidbody was found, so objects without one fall back to the standard
    /// square.
    /// </summary>
    private BoxCollider box;
    
    private Rigidbody localBody;

    private bool useLocalBody;

    private bool isCompound; // means parent includes a rigidbody

    private Transform localTransform;

    private AttractorNeighbourRegister neighbours;

    [SerializeField]
    private MagneticBuffer magneticBuffer;
    [SerializeField]
    private Glow glow;

    [SerializeField]
    private List<IAttractorListener> listeners = new List<IAttractorListener>();
    
    /// <summary>
    /// The charge set in the inspector, captured in Awake and restored on scene exit.
    /// </summary>
    private Charge standardCharge;

    /// <summary>
    /// Scratch buffer reused by OnTriggerEnter to hold a hand's corners in this object's space, so
    /// no array is allocated per contact.
    /// </summary>
    private Vector2[] o_vertices = new Vector2[4];

    /// <summary>
    /// Together with lastImpactCollider, stops the same collider from being handled twice at the
    /// same Time.time.
    /// </summary>
    private float lastImpactTime;

    private Collider lastImpactCollider;

    // cache max strength near body
    
    [Serializable]
    public class MaxStrengthCache
    {
        /// <summary>
        /// Cached result of StrongestAttractionStrengthNearBody, valid only while both sizes below
        /// still match.
        /// </summary>
        public float strength;
        public Vector2 self_size;
        public Vector2 other_size;
    }
    
    /// <summary>
    /// Parallel to cachedMaxStrengthValues: the index of an attractor here is the index of its
    /// cache entry there. Nothing in this class removes entries.
    /// </summary>
    private List<Attractor> cachedMaxStrengthObjects = new List<Attractor>();
    
    private List<MaxStrengthCache> cachedMaxStrengthValues = new List<MaxStrengthCache>();
    
    /// <summary>
    /// Impulse collected by AddForce for a non-compound body and applied once per step by
    /// ApplyCenteredForces.
    /// </summary>
    private Vector2 centeredForcesSum;
    
    private Vector3 centeredTorquesSum;
    
    public void Awake()
    {
        // Must be set before InitLocalbody, which walks up from localTransform.parent.
        localTransform = transform;

        InitLocalbody();
        if (localBody) useLocalBody = true;

        standardCharge = this.charge;

        AttachGlowIfNeeded();

        magneticBuffer = GetComponent<MagneticBuffer>();

        // The box must be fetched before UpdateVertsAndSize, which otherwise uses the standard
        // square and the plain local scale.
        if (useLocalBody)
            box = GetComponent<BoxCollider>();

        UpdateVertsAndSize();

        if (proximity)
        {
            proximity.AddParent(this);
            // Without a proximity, neighbours stays unset and FixedUpdate has no register to walk.
            neighbours = proximity.neighbours;
        }
        else
            Debug.Log("'" + gameObject.name + "'" + " is not connected to an AttractorProximity", this);
    }

    public void OnEnable()
    {
        // Only objects with a Rigidbody start the loop that applies collected centered forces and
        // torques.
        if (useLocalBody)
            StartCoroutine(ApplyCenteredForces());
    }
    
    public bool isKinematic
    {
        get
        {
            // An attractor without any Rigidbody counts as kinematic, which lets pairs of such
            // objects use the cached path in FixedUpdate.
            return (!useLocalBody) || localBody.isKinematic;
        }
    }
    
    [Serializable]
    internal sealed partial class ListenerGenerator : Boo.Lang.GenericGenerator<IAttractorListener>
    {
        internal Attractor owner;
        
        public ListenerGenerator(Attractor a)
        {
            owner = a;
        }
        
        public override IEnumerator<IAttractorListener> GetEnumerator()
        {
            return new Attractor.ListenerGenerator.Enumerator(owner);
        }
    }

    /// <summary>
    /// Rebuilds the listener list from what ListenerGenerator yields for this attractor and reports
    /// true only when that shrank the list.
    /// </summary>
    public bool CleanListeners()
    {
        int countBefore = listeners.Count;
        listeners = new List<IAttractorListener>(new ListenerGenerator(this));
        return countBefore > listeners.Count;
    }

    /// <summary>
    /// Prefers a Rigidbody on this object; otherwise takes the nearest ancestor that has one and
    /// marks the attractor compound, so AddForce pushes the shared body at this object's position
    /// instead of at its centre.
    /// </summary>
    public void InitLocalbody()
    {
        localBody = GetComponent<Rigidbody>();
        if (localBody) return;

        Transform ancestor = localTransform.parent;

        while (!localBody && ancestor)
        {
            localBody = ancestor.GetComponent<Rigidbody>();
            ancestor = ancestor.parent;
        }

        if (localBody)
            isCompound = true;
    }
    
    /// <summary>
    /// Corners go in the order (-,-), (-,+), (+,+), (+,-) around the box centre. For a box of size
    /// (2,4) at centre (0,0) the corners are (-1,-2), (-1,2), (1,2), (1,-2), and with local scale
    /// (-2,1) the size becomes |(-4,4)| = (4,4).
    /// </summary>
    public void UpdateVertsAndSize()
    {
        if (box)
        {
            float ex = box.size.y * 0.5f;
            float ex2 = box.size.x * 0.5f;
            float x = box.center.x;
            float y = box.center.y;
            _verts = new Vector2[]
            {
                new Vector2(x - ex2, y - ex),
                new Vector2(x - ex2, y + ex),
                new Vector2(x + ex2, y + ex),
                new Vector2(x + ex2, y - ex)
            };
            _size = Vector2.Scale(localTransform.localScale, new Vector2(box.size.x, box.size.y));
            // Abs keeps mirrored (negative) scales from giving a negative size to the strength
            // math.
            _size = new Vector2(Mathf.Abs(_size.x), Mathf.Abs(_size.y));
        }
        else
        {
            _verts = MathOfPlanes.StandardSquare;
            _size = localTransform.localScale;
            _size = new Vector2(Mathf.Abs(_size.x), Mathf.Abs(_size.y));
        }
    }

    public Vector2 size
    {
        get
        {
            return _size;
        }
    }

    public Vector2[] verts
    {
        get
        {
            return _verts;
        }
    }
    
    public void AddListener(IAttractorListener l)
    {
        // Membership test prevents the same listener from being added twice.
        if (!RuntimeServices.op_Member(l, listeners))
            listeners.Add(l);
    }

    /// <summary>
    /// Runs when there is no glow yet or the assigned glow is not registered as a listener; an
    /// assigned glow wins over one found in the children.
    /// </summary>
    public void AttachGlowIfNeeded()
    {
        if (!glow || !RuntimeServices.op_Member(glow, listeners))
        {
            Glow glowToAttach;
            if (glow) glowToAttach = glow;
            else glowToAttach = GetComponentInChildren<Glow>();

            if (glowToAttach) SetGlow(glowToAttach);
        }
    }

    public bool HasGlow()
    {
        return glow ? true : false;
    }
    
    /// <summary>
    /// Syncs the glow to the current charge, makes sure a MagneticBuffer exists because FixedUpdate
    /// reads it whenever a glow is set, then registers the glow for later charge events.
    /// </summary>
    public void SetGlow(Glow g)
    {
        glow = g;
        glow.OnChargeReset(this.charge);

        if (!magneticBuffer)
        {
            magneticBuffer = GetComponent<MagneticBuffer>();
            if (!magneticBuffer)
                magneticBuffer = this.gameObject.AddComponent<MagneticBuffer>();
        }

        this.AddListener(glow);
    }

    /// <summary>
    /// Listeners hear only real changes, and receive both the old and the new charge.
    /// </summary>
    public void SetCharge(Charge c)
    {
        if (this.charge != c)
        {
            Charge previousCharge = this.charge;
            this.charge = c;

            foreach (IAttractorListener l in listeners)
                l.OnChargeChange(previousCharge, c);
        }
    }

    public void SetChargeable(bool h)
    {
        if (this.chargeable != h)
        {
            this.chargeable = h;

            foreach (IAttractorListener l in listeners)
                l.OnChargeableChange(this.chargeable);
        }
    }

    /// <summary>
    /// Unlike SetCharge, always notifies, even when the charge is unchanged, and passes no previous
    /// value.
    /// </summary>
    public void ChargeReset(Charge c)
    {
        this.charge = c;

        foreach (IAttractorListener l in listeners)
            l.OnChargeReset(c);
    }

    /// <summary>
    /// Attractors marked ignoreSceneState stay active outside the scene lifecycle.
    /// </summary>
    public override void OnSceneInit()
    {
        if (!ignoreSceneState)
            this.enabled = false;
    }

    public override void OnSceneEnter()
    {
        base.OnSceneEnter();
    }

    public override void OnSceneExit()
    {
        // Restores the inspector charge so a later visit starts from the same state.
        this.ChargeReset(standardCharge);

        if (!ignoreSceneState)
            this.enabled = false;
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (this.chargeable)
        {
            ChargeHand chargeHand = collider.GetComponent<ChargeHand>();
            StaffChargeHand staffChargeHand = null;

            if (!chargeHand)
                staffChargeHand = collider.GetComponent<StaffChargeHand>();

            // The same collider entering again at the same Time.time is skipped.
            if (lastImpactTime != Time.time || lastImpactCollider != collider)
            {
                if (chargeHand)
                {
                    // Brings the hand's corners into this object's local space so both rectangles
                    // can be compared in one frame.
                    OtherToLocal.Transformed4(chargeHand.localTransform, this.localTransform, chargeHand.verts, ref o_vertices);

                    if (MathOfPlanes.RectIntersectsRect(this.verts, o_vertices))
                    {
                        // Only a delivering hand charges, plays the impact effect and reports the
                        // hit to the player.
                        if (chargeHand.Delivering())
                        {
                            this.ImpactJingle(chargeHand.transform.position, chargeHand.charge);
                            Player.player.OnPunchHit(chargeHand.charge);
                            this.SetCharge(MathOfMagnets.ChargeWith(this.charge, chargeHand.charge));
                        }
                        else Debug.Log("Physics engine bug. OnTriggerEnter when collider is inactive");
                    }
                }
                else if (staffChargeHand)
                {
                    OtherToLocal.Transformed4(staffChargeHand.localTransform, this.localTransform, staffChargeHand.verts, ref o_vertices);

                    if (MathOfPlanes.RectIntersectsRect(this.verts, o_vertices))
                    {
                        this.SetCharge(MathOfMagnets.ChargeWith(this.charge, staffChargeHand.charge));
                    }
                }

                // The impact is recorded for either hand type, whether or not the rectangles
                // overlapped.
                if (chargeHand || staffChargeHand)
                {
                    lastImpactTime = Time.time;
                    lastImpactCollider = collider;
                }
            }
        }
    }

    public void ImpactJingle(Vector3 p, Charge c)
    {
        Component impactInstance =
            (ChargeImpact)Instantiate(GameConfig.config.chargeImpact, p, Quaternion.identity) as Component;

        ChargeImpact chargeImpact = impactInstance.GetComponent<ChargeImpact>();

        // A charge that is neither positive nor negative leaves the tint at default(Color),
        // transparent black.
        Color tintColor = default(Color);
        
        if (c == Charge.Positive)
            tintColor = ColorConfig.config.positiveColor;
        else if (c == Charge.Negative)
            tintColor = ColorConfig.config.negativeColor;

        chargeImpact.renderer.material.SetColor("_TintColor", tintColor);
    }

    /// <summary>
    /// Multiplying by fixedDeltaTime and applying as an impulse gives the same change as a
    /// continuous force over one physics step. A compound attractor pushes the shared body at its
    /// own position at once; one owning its body adds to centeredForcesSum; one with no body
    /// ignores the force.
    /// </summary>
    public void AddForce(Vector2 f)
    {
        if (isCompound)
            localBody.AddForceAtPosition(f * Time.fixedDeltaTime, localTransform.position, ForceMode.Impulse);
        else if (useLocalBody)
            centeredForcesSum += f * Time.fixedDeltaTime;
    }

    public void AttractByProximity(Vector2 f, Vector2 p)
    {
        localBody.AddForceAtPosition(f * Time.fixedDeltaTime, p, ForceMode.Impulse);
    }

    /// <summary>
    /// Does nothing when no MagneticBuffer is present.
    /// </summary>
    public void GlowByProximity(float s)
    {
        if (magneticBuffer)
            magneticBuffer.AddDynamicStrength(s);
    }
    
    /// <summary>
    /// The first pass runs as soon as the coroutine starts; afterwards each pass runs after a fixed
    /// step, so forces and torques added during FixedUpdate reach the body and the sums are cleared
    /// for the next step. The torque uses the default force mode, unlike the impulse force.
    /// </summary>
    public IEnumerator ApplyCenteredForces()
    {
        while (true)
        {
            localBody.AddForce(centeredForcesSum, ForceMode.Impulse);
            localBody.AddTorque(centeredTorquesSum);
            centeredForcesSum = Vector2.zero;
            centeredTorquesSum = Vector3.zero;
            yield return new WaitForFixedUpdate();
        }
    }

    public override void FixedUpdate()
    {
        // The glow's alpha follows the buffer strength that GlowByProximity builds up during the
        // loop.
        if (glow)
            glow.alpha = magneticBuffer.Strength();

        // i only advances for a live, active neighbour; removed entries keep i in place so the
        // next entry slides into it. Because i has already moved on, the later continue statements
        // cannot repeat an entry.
        for (int i = 0; i < neighbours.neighbours.Count;)
        {
            AttractorNeighbour n = neighbours.neighbours[i]; // don't block physics execution if destroyed!
            
            if (n.attractor)
            {
                if (n.gameObjectCache.activeSelf)
                    i++;
                else
                {
                    neighbours.neighbours.RemoveAt(i);
                    continue;
                }
            }
            else
            {
                neighbours.neighbours.RemoveAt(i);
                continue;
            }

            Attractor a = (n.attractor as Attractor);
            if (a == this) continue;

            // A zero charge factor or a zero product of strengths means this pair has no effect,
            // so it is skipped before any vector math.
            float v = MathOfMagnets.ChargeFactor(this.charge, a.charge);
            
            if (v == 0f)
                continue;
            
            float u = this.strength * a.strength;
            
            if (u == 0f)
                continue;

            // Pairs are only handled when the other attractor's field is circular; this
            // attractor's own shape picks the formula below.
            if (a.fieldShape == FieldShape.Circular)
            {

                // ---- optimize for kinematic
                if (this.isKinematic && a.isKinematic)
                {
                    // With both sides kinematic, positions and sizes are treated as fixed, so the
                    // full calculation runs only until the neighbour is marked cached.
                    if (!n.cached)
                    {
                        // perform calculations

                        Vector3 p0 = localTransform.position;
                        Vector2 p0s = this.size;
                        Vector3 p1 = a.localTransform.position;
                        Vector2 p1s = a.size;

                        Vector2 V = new Vector2();
                        
                        float mS = 0f; // max strength
                        
                        if (fieldShape == FieldShape.Circular)
                        {
                            V = 0.5f * MathOfMagnets.AttractionOfPoint(p0, p1);
                            
                            // The limit uses half the smaller of the summed widths and summed
                            // heights of the two objects.
                            mS = MathOfMagnets.StrongestAttractionStrengthNearPoint( // 0.5f for balance
                                0.5f * Mathf.Min(p0s.x + p1s.x, p0s.y + p1s.y));
                        }
                        else
                        {
                            // The other position is turned into this body's unrotated frame for
                            // AttractionOfBody, and the result is rotated back to world space.
                            Quaternion rot0 = Quaternion.Inverse(localTransform.rotation);
                            V = MathOfMagnets.AttractionOfBody(rot0 * p0, rot0 * p1, p0s);
                            V = localTransform.rotation * V;
                            
                            // cache
                            int cacheIndex = cachedMaxStrengthObjects.IndexOf(a);
                            // The first meeting with an attractor creates a cache entry; later
                            // meetings recompute only when either size has changed.
                            if (cacheIndex == -1)
                            {
                                MaxStrengthCache mc = new MaxStrengthCache();
                                
                                mc.self_size = p0s;
                                mc.other_size = p1s;
                                mc.strength = MathOfMagnets.StrongestAttractionStrengthNearBody(p0s, p1s);

                                mS = mc.strength;
                                
                                cachedMaxStrengthValues.Add(mc);
                                cachedMaxStrengthObjects.Add(a);
                            }
                            else
                            {
                                MaxStrengthCache mc = cachedMaxStrengthValues[cacheIndex];
                                if (!(p0s == mc.self_size && p1s == mc.other_size))
                                {
                                    mc.self_size = p0s;
                                    mc.other_size = p1s;
                                    mc.strength = MathOfMagnets.StrongestAttractionStrengthNearBody(p0s, p1s);
                                }
                                mS = mc.strength;
                            }
                        }

                        float X = 1f; // force multiplicator

                        // Clamping to mS caps the pull when objects are very close. With v of 1
                        // and a clamped length of half of mS, gS is 0.5, and each side then gets
                        // its partner's visualAffectiveness times -0.5 as glow.
                        V = Vector3.ClampMagnitude(V, mS) * X;
                        V *= v;

                        float gS = (v * V.magnitude) / mS;

                        V *= 75f;

                        if (n.attracted)
                        {
                            // Torque only goes to this attractor, and only when it is dynamic and
                            // free to turn about Z.
                            if (!this.isKinematic && ((localBody.constraints & RigidbodyConstraints.FreezeRotationZ) == 0))
                            {
                                // Z is perpendicular to the separation in the XY plane, E is the
                                // part of the force across the separation, and W = (p1 - p0) x E
                                // is the torque that part makes.
                                Vector3 Z = Vector3.Cross(Vector3.forward, p1 - p0);
                                Vector3 E = Vector3.Project(V * u, Z);
                                Vector3 W = Vector3.Cross(p1 - p0, E);
                                centeredTorquesSum += W;
                            }
                            
                            // Equal and opposite forces go to the two attractors.
                            AddForce(V * u);
                            a.AddForce(-V * u);

                        }

                        if (n.glowing)
                        {
                            GlowByProximity(a.visualAffectiveness * -gS);
                            a.GlowByProximity(visualAffectiveness * -gS);
                        }

                        // cache stuff
                        if (!n.cached)
                        {
                            // Records the relative strength so later steps can replay only the
                            // glow.
                            n.cached = true;
                            n.cached_relative_strength = gS;
                        }
                        
                    }
                    else
                    {
                        // --------------------------
                        // apply cached results
                        
                        if (n.glowing)
                        {
                            // The cached path reapplies just the glow from the stored strength; no
                            // forces or torques are applied.
                            GlowByProximity(a.visualAffectiveness * -n.cached_relative_strength);
                            a.GlowByProximity(visualAffectiveness * -n.cached_relative_strength);
                        }
                    }
                }
                else
                {
                    // Same calculation as the kinematic branch, repeated every step because at
                    // least one side can move.
                    Vector3 p0 = localTransform.position;
                    Vector2 p0s = this.size;

                    Vector3 p1 = a.localTransform.position;
                    Vector2 p1s = a.size;

                    Vector2 V = new Vector2();

                    float mS = 0f; // max strength

                    if (fieldShape == FieldShape.Circular)
                    {
                        V = 0.5f * MathOfMagnets.AttractionOfPoint(p0, p1);
                        
                        mS = MathOfMagnets.StrongestAttractionStrengthNearPoint( // 0.5f for balance
                            0.5f * Mathf.Min(p0s.x + p1s.x, p0s.y + p1s.y));
                    }
                    else
                    {
                        Quaternion rot0 = Quaternion.Inverse(localTransform.rotation);
                        V = MathOfMagnets.AttractionOfBody(rot0 * p0, rot0 * p1, p0s);
                        V = localTransform.rotation * V;
                        
                        // cache
                        int cacheIndex = cachedMaxStrengthObjects.IndexOf(a);
                        if (cacheIndex == -1)
                        {
                            MaxStrengthCache mc = new MaxStrengthCache();
                            
                            mc.self_size = p0s;
                            mc.other_size = p1s;
                            mc.strength = MathOfMagnets.StrongestAttractionStrengthNearBody(p0s, p1s);

                            mS = mc.strength;
                            
                            cachedMaxStrengthValues.Add(mc);
                            cachedMaxStrengthObjects.Add(a);
                        }
                        else
                        {
                            MaxStrengthCache mc = cachedMaxStrengthValues[cacheIndex];
                            if (!(p0s == mc.self_size && p1s == mc.other_size))
                            {
                                mc.self_size = p0s;
                                mc.other_size = p1s;
                                mc.strength = MathOfMagnets.StrongestAttractionStrengthNearBody(p0s, p1s);
                            }
                            mS = mc.strength;
                        }
                    }


                    float X = 1f; // force multiplicator

                    V = Vector3.ClampMagnitude(V, mS) * X;
                    V *= v;

                    float gS = (v * V.magnitude) / mS;

                    // force multi
                    V *= 75f;

                    if (n.attracted)
                    {
                        // attractors may have centered forces placed by proximites

                        if (!this.isKinematic && ((localBody.constraints & RigidbodyConstraints.FreezeRotationZ) == 0))
                        {
                            Vector3 Z = Vector3.Cross(Vector3.forward, p1 - p0);

                            Vector3 E = Vector3.Project(V * u, Z);

                            Vector3 W = Vector3.Cross(p1 - p0, E);

                            centeredTorquesSum += W;
                        }


                        AddForce(V * u);
                        a.AddForce(-V * u);

                    }

                    if (n.glowing)
                    {
                        GlowByProximity(a.visualAffectiveness * -gS);
                        a.GlowByProximity(visualAffectiveness * -gS);
                    }

                    // cache stuff
                    if (this.isKinematic && a.isKinematic && !n.cached)
                    {
                        n.cached = true;
                        n.cached_relative_strength = gS;
                    }
                }
            }
        }
    }
}
