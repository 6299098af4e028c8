/*
 * Locks the object's world rotation to the value it had at Start, restoring that value in any
 * frame where something has changed it.
 */
using System;
using UnityEngine;

[Serializable]
public class NoRotation : MonoBehaviour
{
    private Vector3 rot;

    private Transform localTrans;

    public void Start()
    {
        localTrans = transform;
        rot = localTrans.eulerAngles;
    }

    public void Update()
    {
        if (rot != localTrans.eulerAngles) localTrans.eulerAngles = rot;
    }
}
