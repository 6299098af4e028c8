/*
 * Applies the configured charge to the target Attractor when the button is pushed.
 */
using UnityEngine;

[System.Serializable]
public class PBSetCharge : MonoBehaviour, IPBListener
{
    public Charge charge;
    public Attractor target;

    public virtual void OnPushButton()
    {
        target.SetCharge(charge);
    }
}
