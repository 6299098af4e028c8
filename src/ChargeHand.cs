/*
 * Models one punching hand with a trigger collider and a charge that can only be changed while the
 * hand is not punching. BeginPunch locks the charge and starts a 0.4 s timer that may release it
 * again. EndPunch opens the collider for 0.1 s while Delivering() reports true, then closes it and
 * ends the punch. Awake gives the hand a kinematic, gravity-free Rigidbody when it lacks one,
 * since Unity reports trigger contacts only when a Rigidbody is involved.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
[System.Serializable]
public class ChargeHand : MonoBehaviour {

	private bool punching = false;
	
	public Charge _charge = Charge.Neutral;
	
	private bool delivering = false;
	
	private bool punchEnded = false;

	[System.NonSerialized]
	public Vector2[] verts;
	[System.NonSerialized]
	public Transform localTransform;
	
	/// <summary>
	/// Writes are ignored while a punch is in progress, so the charge stays fixed from BeginPunch
	/// until the punch ends.
	/// </summary>
	public Charge charge {
		get {
			return _charge;
		}
		set {
			if(!punching){
				_charge = value;
			}
		}
	}
	
	public void Awake() {
		this.collider.isTrigger = true;
		
		if (!this.GetComponent<Rigidbody>()) {
			Rigidbody rb = (Rigidbody)this.gameObject.AddComponent(typeof(Rigidbody));
			rb.useGravity = false;
			rb.isKinematic = true;
		}
		
		verts = MathOfPlanes.GetVertsFromBox(this);
		localTransform = this.transform;
	}
	
	public bool Delivering() {
		return this.delivering;
	}
	
	private float beginPunchTime;
	
	public void BeginPunch() {
		punching = true;
		punchEnded = false;
		StartCoroutine(BeginPunchAndReset());
	}
	
	/// <summary>
	/// The elapsed-time check stops an older timer from ending a newer punch. For example, if
	/// punches begin at 0.0 s and 0.2 s, the first timer wakes at 0.4 s, sees 0.2 s elapsed and
	/// leaves punching set.
	/// </summary>
	public IEnumerator BeginPunchAndReset() {
		beginPunchTime = Time.time;
		yield return new WaitForSeconds(0.4f);
		if((Time.time - beginPunchTime) > 0.39f){
			punching = false;
		}
	}
	
	/// <summary>
	/// punchEnded makes this act once per BeginPunch, so repeated calls do not start overlapping
	/// deliveries.
	/// </summary>
	public void EndPunch() {
		if(!punchEnded){
			punchEnded = true;
			StartCoroutine(PunchAndRetract());	
		}
	}
	
	public IEnumerator PunchAndRetract() {
		//fix for a bug appearing sometimes
		//where the collider never opens
		this.collider.enabled = true;
		
		delivering = true;
		yield return new WaitForSeconds(0.1f);
		this.collider.enabled = false;
		delivering = false;
		punching = false;
	}
}
