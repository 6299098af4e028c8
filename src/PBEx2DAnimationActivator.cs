/*
 * Caches the exSpriteAnimation on this object in Awake, then plays the named clip on each
 * push-button event.
 */
using System;
using UnityEngine;

[Serializable]
public class PBEx2DAnimationActivator : MonoBehaviour, IPBListener {
  public string animationName;
  private exSpriteAnimation animations;
  
  public void Awake() {
    animations = GetComponent<exSpriteAnimation>();
  }
  
  public virtual void OnPushButton() {
    animations.Play(animationName);
  }
}
