/*
 * On a push-button event, enables or disables a Behaviour on this object, which is looked up by
 * its type name.
 */
using System;
using UnityEngine;

[Serializable]
public class PBBehaviourOnOff : MonoBehaviour, IPBListener {
  public string targetComponent;
  public OnOff turnComponent;

  public virtual void OnPushButton() {
    // The as-cast gives null both for a missing component and for one that is not a Behaviour, and
    // either case leads to the warning below.
    var script = gameObject.GetComponent(targetComponent) as Behaviour;
    if(script) {
      if(turnComponent == OnOff.On) {
        script.enabled = true;
      }
      else {
        script.enabled = false;
      }
    }
    else {
      Debug.LogWarning("Tried to Enable/Disable a component that doesn't exist, "
          + "or the component is not a behaviour", this);
    }
  }
  
  [Serializable]
  public enum OnOff { On, Off }
}
