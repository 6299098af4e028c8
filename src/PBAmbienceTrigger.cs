/*
 * Fires the inherited ambience Trig when a push-button event arrives.
 */
using System;
using UnityEngine;

[Serializable]
public class PBAmbienceTrigger : AmbienceTrigger, IPBListener {
  public virtual void OnPushButton() {
    Trig();
  }
}
