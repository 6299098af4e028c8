/*
 * Flips the paused flag of the linked PBAnimationTrigger on each push-button event.
 */
using System;
using UnityEngine;

[Serializable]
public class PBAnimationTriggerToggle : MonoBehaviour, IPBListener {
  public PBAnimationTrigger trigger;
  
  public void Awake() {
    // Warns when the linked trigger sits on this same object, because both components would
    // receive the OnPushButton event.
    if(trigger && trigger == GetComponent<PBAnimationTrigger>()) {
      Debug.LogWarning("PBAnimationTriggerToggle can not be attached to "
          + "PBAnimationTrigger. Both use OnPushButton event.", this);
    }
  }
  
  public virtual void OnPushButton() {
      trigger.paused = !trigger.paused;
  }
}
