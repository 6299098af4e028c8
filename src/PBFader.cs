/*
 * Calls FadeInn or FadeOut on Target on a push-button event; the constructor sets fadeInn to true
 * by default.
 */
using System;
using UnityEngine;

[Serializable]
public class PBFader : MonoBehaviour, IPBListener {
  public Fade Target;
  public bool fadeInn;

  public PBFader() {
    fadeInn = true;
  }
  
  public virtual void OnPushButton() {
    if(fadeInn) {
      Target.FadeInn();
    }
    else {
      Target.FadeOut();
    }
  }
}
