/*
 * Shows a charge by swapping the renderer's material among three assigned ones. Awake registers
 * this as a listener on the nearest Attractor on itself or an ancestor, whose change and reset
 * callbacks then set the write-only charge property.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[System.Serializable]
public class ChargedTexture : MonoBehaviour, IAttractorListener {
    public Material positiveMaterial;
    public Material neutralMaterial;
    public Material negativeMaterial;

    public void OnChargeChange(Charge old_c, Charge new_c) {
        charge = new_c;
    }

    public void OnChargeReset(Charge c) {
        charge = c;
    }

    public void OnChargeableChange(bool chargeable) {}

    public Charge charge {
        set {
            if (value == Charge.Positive) {
                renderer.material = positiveMaterial;
            } else if (value == Charge.Neutral) {
                renderer.material = neutralMaterial;
            } else {
                // Any charge that is not Positive or Neutral lands here.
                renderer.material = negativeMaterial;
            }
        }
    }

    public void Awake() {
        AttachToSomeParent(this.transform);
    }

    public void AttachToSomeParent(Transform t) {
        while (t) {
            Attractor a = t.GetComponent<Attractor>();
            if (a) {
                a.AddListener(this);
                break;
            }
            // Climbs until it passes the root; with no Attractor found, nothing registers.
            t = t.parent;
        }
    }
}
