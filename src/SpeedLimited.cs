/*
 * Brakes the rigidbody while it is faster than maxSpeed by setting its drag to the excess speed,
 * and restores the original drag otherwise.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class SpeedLimited : MonoBehaviour
{
	public float maxSpeed;

	private float maxSpeedSqr;

	private float defaultDrag;

	private Rigidbody localbody;

	public void Awake()
	{
		localbody = base.rigidbody;
		// Squared once here, so later changes to maxSpeed are not seen.
		maxSpeedSqr = maxSpeed * maxSpeed;
		defaultDrag = localbody.drag;
	}

	public void FixedUpdate()
	{
		if (!(localbody.velocity.sqrMagnitude <= maxSpeedSqr))
		{
			localbody.drag = localbody.velocity.magnitude - maxSpeed;
		}
		else
		{
			localbody.drag = defaultDrag;
		}
	}
}
