/*
 * Turns a box trigger into a field that pushes overlapping Attractors along its rotated up axis
 * each physics step. Trigger entry registers an attractor in neighbours. Exit removes it only when
 * its transformed quad no longer overlaps the box rectangle cached in Awake. FixedUpdate drops
 * destroyed or inactive entries, then applies force scaled by charge, overlap and both strengths.
 * Scene exit stores the valid neighbours and disables the field; scene entry re-registers them
 * after a fresh overlap test.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
[RequireComponent(typeof(BoxCollider))]
public class Field : SceneBehaviour
{
	[System.NonSerialized]
	public AttractorNeighbourRegister neighbours = new AttractorNeighbourRegister();
	List<AttractorNeighbour> hibernatedNeighbours;
	public float _strength = 1f;
	public float visualAffectiveness = 1f;
	public Charge charge = Charge.Negative;
	public bool oldFashionedCollisions = false;
	public bool areaDependentStrength = true;
	public bool ignoreSceneState = false;
	public bool usesAudioSources = false;
	ObjectFrequentSounds localSoundConfig;
	SceneSounds sceneSounds;
	AudioSourcePool audioSources;
	protected Vector3 rotatedDirection;
	protected Transform localTransform;
	protected Vector2[] localAreaVertices;
	protected Quaternion appliedRotation;
	Attractor player;
	// outside calculations : automatic buffer
	private Vector2[] o_vertices = new Vector2[4];
	public void Awake ()
	{
		if (usesAudioSources)
		{
			audioSources = GetComponent<AudioSourcePool>();
			localSoundConfig = SoundConfig.config.otherFrequent;
			localSoundConfig.Retain();
			// A missing pool is added at runtime after the warning, so Start still has a pool to
			// draw from.
			if (!audioSources)
			{   Debug.LogWarning(gameObject.name + " is using audioSources, but is missing an audioSourcePool", this);
				audioSources = gameObject.AddComponent<AudioSourcePool>();
			}
		}
		// BEGIN :: WORLD SPACE FIELD AREA CACHING ::
		    collider.isTrigger = true;
		    localTransform = transform;
		    BoxCollider box = collider as BoxCollider;
		    Vector3 boxCenter = box.center;
		    Vector3 boxMedian = 0.5f * box.size;
		    // Local-space x/y corners of the box, in the order (-,-), (-,+), (+,+), (+,-). For
		    // example, center (0,0) and size (2,4) give (-1,-2), (-1,2), (1,2), (1,-2).
		    localAreaVertices = new Vector2[]
		    {   new Vector2(boxCenter.x - boxMedian.x, boxCenter.y - boxMedian.y), new Vector2(boxCenter.x - boxMedian.x, boxCenter.y + boxMedian.y),
		    	new Vector2(boxCenter.x + boxMedian.x, boxCenter.y + boxMedian.y), new Vector2(boxCenter.x + boxMedian.x, boxCenter.y - boxMedian.y)
		    };
		// END ;;;
	}
	public void OnDestroy ()
	{
		if (usesAudioSources) { localSoundConfig.Release(); }
	}
	public void Start ()
	{
		if (usesAudioSources)
		{
			sceneSounds = transform.root.GetComponent<SceneSounds>();
			float strength = Mathf.Max(localTransform.localScale.x, localTransform.localScale.y);
			AudioSource loopSource;
			// Cross-fades two loops by scale. At s=7.5, both volumes come from 96*0.5 = 48 dB. At
			// s≤3 only the small loop plays, and at s≥12 only the large one.
			if (strength < 12f)
			{
				loopSource = audioSources.GetIdle();
				loopSource.volume = SoundTool.DecibelToLinear(96f * Mathf.Clamp01(1f  - (strength - 3f) / 9f));
				loopSource.loop = true;
				SoundConfig.play(loopSource, localSoundConfig.fieldSmall, SoundPriority.Loop(localTransform.position), sceneSounds);
			}
			if (strength > 3f)
			{
				loopSource = audioSources.GetIdle();
				loopSource.volume = SoundTool.DecibelToLinear(96f * Mathf.Clamp01((strength - 3f) / 9f));
				loopSource.loop = true;
				SoundConfig.play(loopSource, localSoundConfig.fieldLarge, SoundPriority.Loop(localTransform.position), sceneSounds);
			}
		}
	}
	public void Update()
	{
		// The push direction is recomputed only when the rotation differs from the last applied
		// one.
		if (appliedRotation != localTransform.rotation)
		{   for (int i = 0; i < 4; appliedRotation[i] = localTransform.rotation[i], i++);
			rotatedDirection = appliedRotation * Vector3.up;
		}
	}
	public void OnTriggerEnter(Collider collider)
	{   Attractor attractor = collider.GetComponent<Attractor>();
		if (attractor) { neighbours.SetBoth(attractor, true); }
	}
	public void OnTriggerExit(Collider collider)
	{   Attractor attractor = collider.GetComponent<Attractor>();
		AttractorNeighbour etn = null;
		if (attractor) { etn = neighbours.Search(attractor); }
		// Despite its name, this holds whether the quads still overlap. An attractor that leaves
		// the trigger while still overlapping stays registered.
		bool noNumbersAreNull = false;
		if (etn != null) { noNumbersAreNull = intersects(etn); }
		if (attractor && etn != null && !noNumbersAreNull) { neighbours.Remove(etn); }
	}
	public override void OnSceneInit()
	{	if (!ignoreSceneState) { enabled = false; }
	}
	public override void OnSceneEnter()
	{	if (!ignoreSceneState)
		{	enabled = true;
			if (hibernatedNeighbours != null)
			{
				List<AttractorNeighbour>.Enumerator enumerator = hibernatedNeighbours.GetEnumerator();
				try
				{   AttractorNeighbour etn;
					while (enumerator.MoveNext()) { etn = enumerator.Current;
						// Each stored attractor that still exists is re-registered, flagged with
						// the current overlap result.
						if (etn.attractor) { neighbours.SetBoth(etn.attractor, intersects(etn)); }
					}
				}
				finally { ((System.IDisposable)enumerator).Dispose(); }
				hibernatedNeighbours.Clear();
			}
		}
	}
	public override void OnSceneExit()
	{	if (!ignoreSceneState)
		{	enabled = false;
			// Snapshot taken before Clear so that OnSceneEnter can restore these neighbours.
			hibernatedNeighbours = neighbours.ValidNeighbours();
			neighbours.Clear();
		}
	}
	private bool intersects(AttractorNeighbour n)
	{	OtherToLocal.Transformed4(n.attractor.transform, localTransform, n.verts, ref o_vertices);
		return MathOfIntersection.HasIntersection(localAreaVertices, o_vertices);
	}
	public void FixedUpdate()
	{	int index = 0;
		// The index advances only when an entry is kept, because removals shift later entries
		// down.
		while (index < neighbours.neighbours.Count)
		{	AttractorNeighbour etn = neighbours.neighbours[index];
			if (etn.attractor) { if (etn.gameObjectCache.activeSelf) { index++; } else { neighbours.neighbours.RemoveAt(index); continue; } }
			else { neighbours.neighbours.RemoveAt(index); continue; }
			Attractor attractor = etn.attractor as Attractor;
			float chargeFactor = MathOfMagnets.ChargeFactor(charge, attractor.charge);
			// A zero charge factor applies neither force nor glow.
			if (chargeFactor != 0)
			{   float intersectionScale;
				Vector3 finalDirection;
				LocatedForce lForce = default(LocatedForce);
				if (oldFashionedCollisions)
				{   intersectionScale = 1f;
					finalDirection = rotatedDirection * chargeFactor;
				}
				else
				{   Transform otherTransform = attractor.transform;
					OtherToLocal.Transformed4(otherTransform, localTransform, etn.verts, ref o_vertices);
					lForce = MathOfMagnets.AttractionOfRectilinearIntersection(localAreaVertices, o_vertices);
					// Overlap force scaled to world area. For example, 0.5 with field scale 2×2
					// gives total 2; an attractor scaled 1×4 then gets intersectionScale 0.5.
					float total = lForce.force * localTransform.lossyScale.x * localTransform.lossyScale.y;
					intersectionScale = Mathf.Abs(total / (otherTransform.localScale.x * otherTransform.localScale.y));
					if (areaDependentStrength)
					{   finalDirection = rotatedDirection * Mathf.Abs((float)total) * chargeFactor;
					}
					else
					{   finalDirection = rotatedDirection * Mathf.Abs((float)intersectionScale) * chargeFactor;
					}
				}
				// The force is scaled by 30 and both strengths, then negated when applied.
				finalDirection *= 30f;
				float factorStrength = strength * attractor.strength;	// global strength accounting
				if (oldFashionedCollisions)
				{   attractor.AddForce((Vector2)(-finalDirection * factorStrength)) ;
					attractor.GlowByProximity(visualAffectiveness * intersectionScale);
				}
				else
				{   Vector3 locatedInWorldSpace = localTransform.TransformPoint(lForce.location);
					attractor.AttractByProximity((Vector2)(-finalDirection * factorStrength), (Vector2)locatedInWorldSpace);
					attractor.GlowByProximity(visualAffectiveness * intersectionScale);
				}
			}
		}
	}
	public float strength
	{
		get { return _strength; }
		set { _strength = value; }
	}
}
