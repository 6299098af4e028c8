/*
 * Breaks a floor apart and puts it back. Awake records every piece's position and rotation and
 * publishes the instance through the static controller. OpenFloor disables the main collider and
 * turns the pieces into falling rigidbodies pushed by an explosion. ResetFloor makes them
 * kinematic again at the recorded pose, so it relies on Awake having filled the arrays for the
 * same pieces list.
 */
using System;
using UnityEngine;

[Serializable]
public class OrbFloorController : MonoBehaviour
{
    [NonSerialized]
    public static OrbFloorController controller;
    public Collider mainFloorCollider;
    public Transform explosiveForcePoint;
    public float explosiveForceMagnitude;
    public float explosiveForceRadius;
    public GameObject backgroundPiece;
    public Rigidbody[] pieces;
    private Vector3[] originalPosition;
    private Quaternion[] originalRotation;

    public OrbFloorController()
    {
    }

    public void Awake()
    {
        controller = this;

        int len = this.pieces.Length;
        this.originalPosition = new Vector3[len];
        this.originalRotation = new Quaternion[len];

        int i = 0;
        for (int __max = this.pieces.Length; i < __max; i++)
        {
            this.originalPosition[i] = pieces[i].transform.position;
            this.originalRotation[i] = pieces[i].transform.rotation;
        }
    }

    public void OnDestroy()
    {
        // Clears the static reference only if it still points at this instance, so a newer
        // controller is not unset.
        if ((UnityEngine.Object)controller == (UnityEngine.Object)this)
        {
            controller = null;
        }
    }

    public void OpenFloor()
    {
        this.mainFloorCollider.enabled = false;

        int i = 0, __max = this.pieces.Length;
        for (; i < __max; i++)
        {
            Rigidbody rb = pieces[i];
            rb.isKinematic = false;
            rb.useGravity = true;
            rb.AddExplosionForce(this.explosiveForceMagnitude, this.explosiveForcePoint.position, this.explosiveForceRadius);
            // Spin is only around z: Random.value in 0–1 gives a torque from 45 down to -45, e.g.
            // 0.25 gives 22.5.
            rb.AddTorque((0 * Vector3.right) + (0 * Vector3.up) + (45 - 90 * UnityEngine.Random.value) * Vector3.forward);
        }
    }

    public void ResetFloor()
    {
        this.mainFloorCollider.enabled = true;

        int i = 0;
        for (int __max = this.pieces.Length; i < __max; i++)
        {
            this.pieces[i].isKinematic = true;
            this.pieces[i].useGravity = false;
            this.pieces[i].transform.position = this.originalPosition[i];
            this.pieces[i].transform.rotation = this.originalRotation[i];
        }
    }
}
