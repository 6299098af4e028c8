/*
 * Activates remoteTarget on a push-button event, or this object itself when no target is set.
 */
using System;
using UnityEngine;

[Serializable]
public class PBActivator : MonoBehaviour, IPBListener {
  public GameObject remoteTarget;
  
  public virtual void OnPushButton() {
    if(remoteTarget) {
      remoteTarget.SetActive(true);
    }
    else {
      gameObject.SetActive(true);
    }
  }
}
