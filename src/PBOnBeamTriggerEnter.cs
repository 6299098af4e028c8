/*
 * Pushes the button when a collider carrying a StaffChargeHand component enters this object's
 * trigger.
 */
using UnityEngine;

[System.Serializable]
public class PBOnBeamTriggerEnter : PBTrigger
{
    public void OnTriggerEnter(Collider collider)
    {
        var pbOnBeamTriggerEnter = this;
        if (((Component)collider).GetComponent<StaffChargeHand>())
            pbOnBeamTriggerEnter.PushButton();
    }
}
