/*
 * Turns its box collider into a kinematic trigger that carries a Charge value, and switches that
 * collider on and off every 0.1 seconds while the object runs.
 */
using UnityEngine;
using System;
using System.Collections;
[RequireComponent(typeof(BoxCollider))]
[System.Serializable]
public class StaffChargeHand : MonoBehaviour {
    public Charge _charge = Charge.Neutral;
    
    [NonSerialized]
    public Vector2[] verts;
    
    [NonSerialized]
    public Transform localTransform;
    public Charge charge {
        get {
            return _charge;
        }
        set {
            _charge = value;
        }
    }

    public void Awake() {
        collider.isTrigger = true;
        // Unity sends trigger events only when a rigidbody is involved, so a kinematic one without
        // gravity is added if missing.
        if (!GetComponent<Rigidbody>()) {
            Rigidbody rigidbody = (Rigidbody) gameObject.AddComponent(typeof(Rigidbody));
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
        }
        verts = MathOfPlanes.GetVertsFromBox(this);
        localTransform = transform;
    }

    public void Start() {
        // Stops any earlier Pulse so only one toggling loop runs.
        StopAllCoroutines();
        StartCoroutine(Pulse());
    }

    public IEnumerator Pulse() {
        while (true) {
            collider.enabled = true;
            yield return new WaitForSeconds(0.1f);
            collider.enabled = false;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
