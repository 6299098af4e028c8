/*
 * On a push-button event, calls a public method by name on a component of this object, with both
 * the component type and the method given as strings.
 */
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public class PBInvoke : MonoBehaviour, IPBListener {
  public string targetScriptName;
  public string targetMethodName;

  public virtual void OnPushButton() {
    // A failure at any of the steps below logs a warning and invokes nothing.
    Type type = Type.GetType(targetScriptName);
    if(type != null) {
      if(typeof(MonoBehaviour).IsAssignableFrom(type)) {
        Component target = gameObject.GetComponent(targetScriptName);
        if(target) {
          // GetMethod without binding flags finds public methods only, and a name with several
          // overloads throws AmbiguousMatchException.
          MethodInfo method = type.GetMethod(targetMethodName);
          if(method != null) {
            // Passing null as the argument list means the method must take no parameters.
            method.Invoke(target, null);
          }
          else {
            Debug.LogWarning("Tried Invoking invalid method", this);
          }
        }
        else {
          Debug.LogWarning(targetScriptName + " not found, make sure this object "
              + "has that script attached", this);
        }
      }
      else {
        Debug.LogWarning(type + " type found, but was not a MonoBehaviour", this);
      }
    }
    else {
      Debug.LogWarning("Tried Invoking method on invalid script/type", this);
    }
  }
}
