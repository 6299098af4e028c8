/*
 * Moves a set of rigidbodies around a closed loop made of two vertical sides, each as long as the
 * object's y scale, joined by half circles whose diameter is the x scale. Each physics step
 * advances a shared offset, pathPast. UpdateKarts then spaces the karts evenly along the loop,
 * turning each arc length into a local point through Coord and one of four segment functions, and
 * then into a world point.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class Elevator : MonoBehaviour
{
    public float speed;
    public float pathPast;
    public Rigidbody[] karts = new Rigidbody[] { };

    [NonSerialized]
	static readonly Vector3 downRightCoord = new Vector3(0.5f, -0.5f);
    [NonSerialized]
	static readonly Vector3 upRightCoord = new Vector3(0.5f, 0.5f);
    [NonSerialized]
	static readonly Vector3 upLeftCoord = new Vector3(-0.5f, 0.5f);
    [NonSerialized]
	static readonly Vector3 downLeftCoord = new Vector3(-0.5f, -0.5f);
    [NonSerialized]
	static readonly Vector3 upCenterCoord = new Vector3(0f, 0.5f);
    [NonSerialized]
	static readonly Vector3 downCenterCoord = new Vector3(0f, -0.5f);
    public Elevator()
    {
        speed = 1f;
    }
    
	Vector3 appliedScale;

	float sideLength;

	float halfCircleLength;

	float _pathLength;

	float pathLength
	{
		get
		{
			// Zero means the length has not been computed yet. It is not recomputed on later scale
			// changes unless UpdatePathLength is called.
			if (_pathLength == 0)
				UpdatePathLength();
			return _pathLength;
		}
	}

	public void UpdatePathLength()
	{
		sideLength = transform.lossyScale.y;
		float diameter = transform.lossyScale.x;
		// This is the full circumference, so it covers both half circles. For example, x scale 2
		// and y scale 3 give 6.28, so halfCircleLength is 3.14 and the whole path is 12.28.
		float semiLenth = diameter * Mathf.PI;
		halfCircleLength = semiLenth * 0.5f;
		_pathLength = 2 * sideLength + semiLenth;
	}

	public Vector3 Coord(float t, float d)
	{
		// Maps the fraction t of the loop, shifted by the offset, to an arc length in [0,
		// pathLength). The segments run right side, top arc, left side, then bottom arc. With the
		// numbers above, dt = 4 lands on the top arc because 3 ≤ 4 < 6.14.
		float dt = (t * pathLength + pathPast) % (pathLength);
		float _sideLength = sideLength;
		float _semiSemiCircleLength = sideLength + halfCircleLength;
		float _semiCircleLength = sideLength + halfCircleLength + sideLength;
		float __semiCircleLength = sideLength + halfCircleLength + sideLength + halfCircleLength;
		if (dt < _sideLength) return rightSideCoord(Mathf.Lerp(0f, 0.25f, Mathf.InverseLerp(0f, _sideLength, dt)), d);
		if (dt < _semiSemiCircleLength) return topSideCoord(Mathf.Lerp(0.25f, 0.5f, Mathf.InverseLerp(_sideLength, _semiSemiCircleLength, dt)), d);
		if (dt < _semiCircleLength) return leftSideCoord(Mathf.Lerp(0.5f, 0.75f, Mathf.InverseLerp(_semiSemiCircleLength, _semiCircleLength, dt)), d);
		return bottomSideCoord(Mathf.Lerp(0.75f, 1f, Mathf.InverseLerp(_semiCircleLength, __semiCircleLength, dt)), d);
	}

	public Vector3 rightSideCoord(float t, float d)
	{
		// d pushes the point outward from the path. It is given in world units and divided by the
		// x scale to convert it to local units.
		d /= transform.localScale.x;
		return Vector3.Lerp(downRightCoord, upRightCoord, t * 4) + new Vector3(d, 0);
	}

	public Vector3 topSideCoord(float t, float d)
	{
		d /= transform.localScale.x;
		// At t = 0.25 the angle is 0, the right end of the arc, and at t = 0.5 it is 180 degrees,
		// the left end. Scaling y by the x/y scale ratio keeps the arc round after the transform
		// is applied.
		Quaternion rotation = Quaternion.Euler(0, 0, 720f * (t - 0.25f));
		Vector3 coord = rotation * new Vector3(0.5f + d, (0f));
		coord.Scale(new Vector3(1f, transform.localScale.x / transform.localScale.y, 1f));
		return upCenterCoord + coord;
	}

	public Vector3 leftSideCoord(float t, float d)
	{
		d /= transform.localScale.x;
		return Vector3.Lerp(upLeftCoord, downLeftCoord, (t - 0.5f) * 4) - new Vector3(d, 0);
	}

	public Vector3 bottomSideCoord(float t, float d)
	{
		d /= transform.localScale.x;
		Quaternion rotation = Quaternion.Euler(0, 0, 720f * (t - 0.75f));
		Vector3 coord = rotation * new Vector3(-(0.5f + d), (0f));
		coord.Scale(new Vector3(1f, transform.localScale.x / transform.localScale.y, 1f));
		return downCenterCoord + coord;
	}
    public void FixedUpdate()
    {
        pathPast += speed * (Time.fixedDeltaTime * 1.5f);
        // Wraps the offset back into range. For a negative offset it adds whole path lengths: an
        // offset of -3 with length 12.28 gets 12.28 added once, giving 9.28.
        if (speed >= 0)
            pathPast %= pathLength;
        else
            pathPast += pathLength * Mathf.Ceil(pathPast / -pathLength);
        UpdateKarts();
    }

    public void UpdateKarts()
    {
        int i = 0;
        foreach (var item in karts)
        {
            // Inactive karts keep their slot in i, so the spacing between the other karts stays
            // fixed.
            if (!item.gameObject.activeSelf)
            {
                i++;
                continue;
            }
            var coord = Coord(((float)i) / karts.Length, 0);
            var positionTo = transform.TransformPoint(coord);
            // Outside play mode the transform is set directly instead of through MovePosition.
            if (Application.isPlaying)
                item.MovePosition(positionTo);
            else
                item.transform.position = positionTo;
            i++;
        }
    }
    public void Update()
    {
    }

    public void OnDrawGizmos()
    {

    }
}
