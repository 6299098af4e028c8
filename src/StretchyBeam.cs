/*
 * Keeps mainBody centred between this transform and endPoint and rolls it about z to lie along the
 * line between them in the xy plane, refreshing every 0.05 s.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StretchyBeam : MonoBehaviour
{
    public Transform endPoint;
    public Transform mainBody;
    public float zOffset;
    Transform startPoint;

    public void  Awake ()
    {
        startPoint = transform;
        StartCoroutine(UpdateStretchyBeam());
    }

    public IEnumerator UpdateStretchyBeam()
    {
        Vector3 localEulers = mainBody.eulerAngles;
        float zPos = zOffset + GetZTargetAngle();
        localEulers.z = zPos;
        mainBody.eulerAngles = localEulers;
        mainBody.position = startPoint.position + ( endPoint.position - startPoint.position ) / 2;
        yield return new WaitForSeconds(0.05f);
        // Each pass starts a fresh coroutine instead of looping, so updates continue until the
        // object's coroutines are stopped.
        StartCoroutine(UpdateStretchyBeam());
    }

    public float GetZTargetAngle()
    {
        Vector3 localTargetPos = new Vector3(endPoint.position.x,endPoint.position.y);
        float direction = endPoint.position.y - startPoint.position.y;
        Vector2 targetStart = new Vector2
            (localTargetPos.x - startPoint.position.x,localTargetPos.y - startPoint.position.y);
        targetStart.Normalize();
        // Acos of the normalized x gives 0 to 180 degrees; for a target below the start, 360 minus
        // it covers the lower half, so straight down turns 90 into 270.
        float angle = Mathf.Acos(targetStart.x);
        angle *= 180 / Mathf.PI;
        if (direction < 0)
        {
            angle = 360 - angle;
        }
        return angle;
    }
}
