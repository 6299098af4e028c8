/*
 * Stops all animations on customAnimationTarget, or on this object's own animation when none is
 * set, on each push-button event.
 */
using System;
using UnityEngine;

[Serializable]
public class PBAnimationStopper : MonoBehaviour, IPBListener {
  public Animation customAnimationTarget;

  public virtual void OnPushButton() {
    if(customAnimationTarget) {
      customAnimationTarget.Stop();
    }
    else {
      animation.Stop();
    }
  }
}
