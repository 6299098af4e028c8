/*
 * Deforms its mesh every frame with a time-driven matrix, and pushes attractors that sit inside
 * its trigger. Update builds a matrix from baseTransformation(virtualTime), then
 * customPostTransformation, and applies it to a fixed four-corner quad and to the mesh vertices
 * captured in Start. Trigger enter and exit flag attractors in the neighbour register. FixedUpdate
 * walks that register, drops dead or inactive entries, and forces each remaining attractor using
 * the overlap of the transformed quad with the attractor's corners. No force is applied until
 * Update has filled appliedVertices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class FieldProjection : SceneBehaviour {
	/// <summary>
	/// Not serialized, so the register holds only what the triggers report at runtime.
	/// </summary>
	[NonSerialized]
	public AttractorNeighbourRegister neighbours = new AttractorNeighbourRegister();
	
	public float _strength = 1;
	public float strength {
		get { return _strength; }
		set { _strength = value; }
	}
	
	public float visualAffectiveness = 1; //does the field show visually that something moves into it?
	
	public Charge charge = Charge.Negative;
	
	public Matrix4x4 customPostTransformation = Matrix4x4.identity;
	/// <summary>
	/// Only row 0 changes, so x' = x + k*y with k = -2*sin(time*pi/4 + pi/2), a shear with a period
	/// of 8. At time 0, k = -2; at time 2, k = 0 (identity); at time 4, k = 2.
	/// </summary>
	public Func<float, Matrix4x4> baseTransformation = delegate(float time) {
		Matrix4x4 mat1 = Matrix4x4.identity;
		mat1.SetRow(0,new Vector4(1,2*-Mathf.Sin(time/4*Mathf.PI+0.5f*Mathf.PI),0,0 ));
		return mat1;
	};
	
	public AudioClip insideSound, outsideSound;
	
	public float virtualTime;
	
	private float projectionStart;
	private Vector3[] originalVertices, originalMeshVertices;
	private Transform localTransform;
	private MeshFilter filter;
	private Vector3[] appliedVertices, appliedMeshVertices;
	
	public void Awake() {
		filter = GetComponent<MeshFilter>();
		localTransform = this.transform;
	}
	
	public void Start() {
		projectionStart = Time.time;
		
		// A unit-wide quad centred on x, with its top edge at y = 0 and its bottom edge at y = -1.
		// FixedUpdate uses the same corners.
		originalVertices = new Vector3[]{
			new Vector3(-0.5f, -1, 0),
			new Vector3(-0.5f,0, 0),
			new Vector3(0.5f, 0,  0),
			new Vector3(0.5f, -1, 0)
		};
		
		originalMeshVertices = 
			new List<Vector3>(MeshVertices()).ToArray()
			;
	}
	
	public void Update() {
		Matrix4x4 transformation = baseTransformation(virtualTime);
		// The custom matrix is on the left, so it acts after the base transformation.
		transformation = customPostTransformation * transformation;
		if(originalVertices == null) return;
		// The clones only size the output arrays. Every element is overwritten below, always from
		// the originals, so the shear never accumulates.
		appliedVertices = (Vector3[])originalVertices.Clone();
		appliedMeshVertices = (Vector3[])originalMeshVertices.Clone();
		for(int i=0; i<originalVertices.Length; i++)
			appliedVertices[i] = transformation.MultiplyPoint(originalVertices[i]);
		for(int i=0; i<originalMeshVertices.Length; i++)
			appliedMeshVertices[i] = transformation.MultiplyPoint(originalMeshVertices[i]);
		filter.mesh.vertices = appliedMeshVertices;
		
	}
	
	public void OnTriggerEnter(Collider collider) {
		var a = collider.GetComponent<Attractor>();
		if(a)  {
			neighbours.SetAttracted(a, true);
			neighbours.SetGlowing(a, true);
		}
	}
	
	public void OnTriggerExit(Collider collider) {
		var a = collider.GetComponent<Attractor>();
		if(a)  {
			neighbours.SetAttracted(a, false);
			neighbours.SetGlowing(a, false);
		}
	}

	/// <summary>
	/// Reused by ref for every neighbour and every step rather than allocated per call.
	/// </summary>
	private Vector2[] o_vertices = new Vector2[4];
	
	public void FixedUpdate() {
		var op = this;
		Vector3 A = transform.TransformPoint(new Vector3(-0.5f,0,0));
		Vector3 B = transform.TransformPoint(new Vector3(+0.5f,0,0));
		Vector3 C = transform.TransformPoint(new Vector3(-0.5f,-1,0));
		Vector3 D = transform.TransformPoint(new Vector3(+0.5f,-1,0));
		// The top-edge midpoint minus the bottom-edge midpoint is the quad's world-space up
		// direction. It is not normalized, so the object's scale changes its length.
		Vector3 normal = ((A+B)-(C+D))/2;
		int i = 0;
		// i only advances for kept entries, because RemoveAt shifts the next entry into slot i.
		while(i < neighbours.neighbours.Count) {
			var att = neighbours.neighbours[i];
			if(att.attractor) {
				if(att.gameObjectCache.activeSelf)
					i++;
				else {
					neighbours.neighbours.RemoveAt(i);
					continue;
				}
			} else {
				neighbours.neighbours.RemoveAt(i);
				continue;
			}
			var attractor = att.attractor as Attractor;

			float chargeFactor = MathOfMagnets.ChargeFactor(this.charge, attractor.charge);
			if(chargeFactor != 0 && appliedVertices != null) {
				Transform otherTransform = attractor.transform;
				OtherToLocal.Transformed4(otherTransform, localTransform, attractor.verts, ref o_vertices);
				LocatedForce locatedForce = MathOfMagnets.AttractionOfIntersection(appliedVertices, o_vertices);
				// Scales the force up by this field's x*y scale and down by the attractor's,
				// ignoring sign. For example, force 0.5, own scale 2x2 and other 1x4 gives 0.5.
				float ForceExpressedOOScale = locatedForce.force * localTransform.lossyScale.x*localTransform.lossyScale.y;
				float ScaleOtherExpressedTheForceOOScaleHas = Mathf.Abs(ForceExpressedOOScale/(otherTransform.localScale.x*otherTransform.localScale.y));
				// The push direction's sign comes only from chargeFactor.
				Vector3 resultingForce = 30*normal * Mathf.Abs(ScaleOtherExpressedTheForceOOScaleHas)*chargeFactor;
				float strengthTimesOtherStrength = op.strength*attractor.strength;
				Vector2 worldPosition = localTransform.TransformPoint((Vector3)locatedForce.location);
				attractor.AttractByProximity(-resultingForce*strengthTimesOtherStrength, worldPosition);
				// The glow ignores charge and both strengths.
				attractor.GlowByProximity(this.visualAffectiveness*(ScaleOtherExpressedTheForceOOScaleHas));//in other words this quantity describes how much this field is affected by the attractor.
			}
		}
	}
}
