/*
 * Returns any PooledObject that enters this trigger collider to its sender by calling
 * ReturnToSender.
 */
using System;
using UnityEngine;

[Serializable]
public class PooledObjectReturner : MonoBehaviour
{
    public void OnTriggerEnter(Collider col)
    {
        PooledObject poolObj = col.GetComponent<PooledObject>();
        if (poolObj)
            poolObj.ReturnToSender();
    }
}
