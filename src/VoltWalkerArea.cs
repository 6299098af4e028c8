/*
 * Each collider entering this trigger is forwarded to Target on the VoltWalker component of the
 * parent, which is found in Awake.
 */
using UnityEngine;
[System.Serializable]
public class VoltWalkerArea : MonoBehaviour {
    VoltWalker vv;
    // Use this for initialization
    public void Awake() {
        vv = transform.parent.GetComponent<VoltWalker>();
    }
    public void OnTriggerEnter(Collider collider) {
        vv.Target(collider.gameObject);
    }

    public VoltWalkerArea() {

    }
}
