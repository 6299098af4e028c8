/*
 * Moves the object between indexed Transforms: while idle, a held key picks the neighbouring
 * index; while moving, movementCurve over real time eases it along the recorded travel vector.
 */
using System;
using UnityEngine;

[Serializable]
public class CurveMovement : MonoBehaviour {
    public InputType increaseIndexMovementKey;
	public InputType decreaseIndexMovementKey;
	public AnimationCurve movementCurve;
	public MovementTarget[] targets;

	private MovementState state = MovementState.AtTarget;
	private MovementTarget curTarget;
	private Vector3 curTravelVector;
	private float startTime;

	[Serializable]
	public enum MovementState {
		MovingToTarget,
		AtTarget
	}

	public void Awake() {
		curTarget = targets[0];
	}

	public void Update() {
		if(state == MovementState.AtTarget) {
				if(TeslagradInput.GetKey(increaseIndexMovementKey)) {
				// Bounds use 0 and targets.Length - 1, so indices should run 0..Length-1; holding
				// the increase key also blocks the decrease key.
				if(curTarget.index != targets.Length - 1) {
					startTime = Time.realtimeSinceStartup;
					curTarget = GetTargetWithIndex(curTarget.index + 1);
					curTravelVector = curTarget.target.position - transform.position;
					state = MovementState.MovingToTarget;
				}
			} else if(TeslagradInput.GetKey(decreaseIndexMovementKey) && curTarget.index != 0) {
				startTime = Time.realtimeSinceStartup;
				curTarget = GetTargetWithIndex(curTarget.index - 1);
				curTravelVector = curTarget.target.position - transform.position;
				state = MovementState.MovingToTarget;
			}
		} else if(state == MovementState.MovingToTarget) {
			// Arrival needs the curve to reach 1; keys are ignored until then.
			if(transform.position == curTarget.target.position) {
				state = MovementState.AtTarget;
			} else {
				// Curve 0 leaves the object at the start, 1 at the target: with travel (10,0,0)
				// and curve 0.25, scale 0.75 places it 2.5 units along.
				var scale = 1f - Mathf.Clamp(movementCurve.Evaluate(Time.realtimeSinceStartup - startTime), 0, 1);
				var position = curTarget.target.position - curTravelVector * scale;
				transform.position = position;
			}
		}
	}

	private MovementTarget GetTargetWithIndex(int index) {
		for(var i = 0; i < targets.Length; i++)
			if(targets[i].index == index) return targets[i];

		return null;
	}

	[Serializable]
	public class MovementTarget {
		public Transform target;
		public int index;
	}
}
