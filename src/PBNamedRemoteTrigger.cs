/*
 * Forwards a button push to every IPBListener component on a GameObject found by name, so a
 * trigger on one object can drive listeners on another. The lookup is lazy: the first read of
 * listeners searches for target and caches its listener components, and OnPushButton relays the
 * push to each cached listener that is not null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PBNamedRemoteTrigger : MonoBehaviour, IPBListener
{
    public string target;
    private List<IPBListener> _listeners;
    private bool initialized;

    public PBNamedRemoteTrigger()
    {
        _listeners = new List<IPBListener>();
    }

    public List<IPBListener> listeners
    {
        get
        {
            // If no object named target exists, initialized stays false, so every later read logs
            // the warning again and retries the search.
            if (!initialized)
            {
                var gameObject = GameObject.Find(target);
                if (gameObject)
                {
                    var index = 0;
                    var components = gameObject.GetComponents<MonoBehaviour>();
                    for (var length = ((System.Array)components).Length; index < length; ++index)
                        if (components[index] is IPBListener) _listeners.Add(components[index] as IPBListener);
                    initialized = true;
                }
                else
                    Debug.LogWarning(
                        new System.Text.StringBuilder("PBNamedRemoteTrigger did not find any target with the name '").Append(target).Append("'.").ToString(), this);
            }
            return _listeners;
        }
    }

    public virtual void OnPushButton()
    {
        var pbNamedRemoteTrigger = this;
        using (var enumerator = pbNamedRemoteTrigger.listeners.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var pbListener = enumerator.Current;
                if (pbListener != null)
                    pbListener.OnPushButton();
            }
        }
    }
}
