/*
 * Base for push-button sources: on Awake it collects every IPBListener component on its own
 * GameObject, and PushButton calls OnPushButton on each of them in component order. Subclasses
 * decide when PushButton runs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PBTrigger : MonoBehaviour
{
    private List<IPBListener> listeners;

    public PBTrigger()
    {
        listeners = new List<IPBListener>();
    }

    public virtual void Awake()
    {
        // A PushButton call that comes before Awake finds an empty list and does nothing.
        var index = 0;
        var components = ((Component)this).GetComponents<MonoBehaviour>();
        for (var length = ((System.Array)components).Length; index < length; ++index)
            if (components[index] is IPBListener) listeners.Add(components[index] as IPBListener);
    }

    public void PushButton()
    {
        using (var enumerator = listeners.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var pbListener = enumerator.Current;
                pbListener.OnPushButton();
            }
        }
    }
}
