/*
 * Teleports objects between tunnels. When a collider enters, each exit policy whose type name
 * matches one of its components moves it to that policy's exit. It may flip the object's x scale,
 * re-aims and rescales its rigidbody velocity to the exit's rotation, and may set its Attractor
 * charge. Update also runs in edit mode and only keeps a rotated copy of the exit direction for a
 * debug ray.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class Tunnel : MonoBehaviour {
	
	public FlipMode _flipMode = FlipMode.Ignore;
	public ForceCharge _forceCharge = ForceCharge.Ignore;
	public float _speedScale = 1.0f;
	public Vector3 _exitDirection = new Vector3(1.0f, 0.0f, 0.0f);
	public List<ExitPolicy> _exitPolicies = new List<ExitPolicy>();
	
	protected Quaternion appliedRotation = Quaternion.identity;
	protected Vector3 appliedDirection;

	public Tunnel() : base() {
		// Matches the identity appliedRotation, so an unrotated tunnel's direction is already
		// correct before Update changes anything.
		appliedDirection = _exitDirection;
	}

	public void Update()
	{
		if (appliedRotation != this.transform.rotation)
		{
			appliedRotation = this.transform.rotation;
			appliedDirection = appliedRotation * _exitDirection;
		}

		Debug.DrawRay(this.transform.position, appliedDirection, Color.white);
	}
	

	public void OnTriggerEnter(Collider other) {
		
		foreach (var policy in this.exitPolicies) {
			// Find the components implementing a type specified in policy.triggingType
			var scripts = other.GetComponents<MonoBehaviour>().Select(delegate(MonoBehaviour c) { return c.GetType().ToString(); });
			foreach (string componentType in scripts) {
				
				// Does the other object have a component of the specified type?
				if (policy.triggingType == componentType) {
					other.transform.position = policy.exit.transform.position;
					
					// A negative x scale counts as facing right. Turn always flips; TurnLeft flips
					// only a left-facing object, and TurnRight only a right-facing one. Example: x
					// scale 1 with TurnLeft becomes -1.
					bool outRightFacing = other.transform.localScale.x < 0;
					if (policy.exit.flipMode == FlipMode.Turn || (policy.exit.flipMode == FlipMode.TurnLeft && !outRightFacing) || (policy.exit.flipMode == FlipMode.TurnRight && outRightFacing)) {						
						Vector3 newPlayerScale = other.transform.localScale;
						newPlayerScale.x = other.transform.localScale.x * -1;
						other.transform.localScale = newPlayerScale;
					}

					Rigidbody itsRigidbody = other.GetComponent<Rigidbody>();
					if (itsRigidbody) {
						Quaternion inAligner = Quaternion.Inverse(this.transform.rotation);
						Quaternion outAligner = policy.exit.transform.rotation;
						
						Quaternion rotation = inAligner * outAligner;
						Vector3 expectedVelocity = itsRigidbody.velocity * policy.exit.speedScale;
						Vector3 linearDeltaVelocity = rotation * expectedVelocity - itsRigidbody.velocity;
						// The force that, applied over one physics step, produces the wanted
						// velocity change. Example: mass 2, velocity (3,0,0), speedScale 2 and
						// matching rotations give expected (6,0,0) and delta (3,0,0). With
						// fixedDeltaTime 0.02, the force is (300,0,0).
						Vector3 deltaForce = itsRigidbody.mass * linearDeltaVelocity / Time.fixedDeltaTime;
						
						itsRigidbody.AddForce(deltaForce);
					}
					
					Attractor otherAttractor = other.GetComponent<Attractor>();
					if (otherAttractor) {
						// With Ignore, the charge stays as it is.
						if (policy.exit.forceCharge == ForceCharge.Positive) otherAttractor.SetCharge (Charge.Positive);
						else if (policy.exit.forceCharge == ForceCharge.Negative) otherAttractor.SetCharge (Charge.Negative);
						else if (policy.exit.forceCharge == ForceCharge.Neutral) otherAttractor.SetCharge (Charge.Neutral);
					}

				}
			}
		}
	}

	public FlipMode flipMode {
		get {
			return _flipMode;
		}
		set {
			_flipMode = value;
		}
	}

	public ForceCharge forceCharge {
		get {
			return _forceCharge;
		}
		set {
			_forceCharge = value;
		}
	}

	public float speedScale {
		get {
			return _speedScale;
		}
		set {
			_speedScale = value;
		}
	}

	public Vector3 exitDirection {
		get {
			return _exitDirection;
		}
		set {
			_exitDirection = value;
		}
	}

	public List<ExitPolicy> exitPolicies {
		get {
			return _exitPolicies;
		}
		set {
			_exitPolicies = value;
		}
	}
}
