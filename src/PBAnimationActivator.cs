/*
 * Plays the named animation on a push-button event, on customAnimationTarget if it is set and
 * otherwise on this object's animation component.
 */
using System;
using UnityEngine;

[Serializable]
public class PBAnimationActivator : MonoBehaviour, IPBListener {
  public string animationName;
  public Animation customAnimationTarget;
  
  public virtual void OnPushButton() {
    if(customAnimationTarget) {
      customAnimationTarget.Play(animationName);
    }
    else {
      animation.Play(animationName);
    }
  }
}
