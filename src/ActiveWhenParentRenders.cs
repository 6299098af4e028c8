/*
 * Mirrors the parent's visibility onto this object's children. Awake caches the parent and its
 * renderer, and each LateUpdate compares the parent's state this frame with the previous frame's,
 * switching all children off or on only when that state changes.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ActiveWhenParentRenders : MonoBehaviour
{
    private GameObject localParentGameObject;

    private Renderer localParentRenderer;

    private bool activePreviousFrame;

    public void Awake()
    {
        // Needs a parent transform; without one, Awake throws on this line.
        localParentGameObject = transform.parent.gameObject;
        localParentRenderer = localParentGameObject.GetComponent<Renderer>();
        activePreviousFrame = ParentIsActive();
    }

    public void LateUpdate()
    {
        bool activeThisFrame = ParentIsActive();
        // Only transitions act, so children switched on or off by other code are not overridden
        // every frame while the parent's state holds.
        if (activePreviousFrame && !activeThisFrame)
        {
            System.Collections.IEnumerator enumerator = transform.GetEnumerator();
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                if (!(current is Transform)) current = RuntimeServices.Coerce(current, typeof(Transform));
                Transform child = (Transform)current;
                child.gameObject.SetActive(false);
            }
        }
        else if (!activePreviousFrame && activeThisFrame)
        {
            System.Collections.IEnumerator enumerator = transform.GetEnumerator();
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                if (!(current is Transform)) current = RuntimeServices.Coerce(current, typeof(Transform));
                Transform child = (Transform)current;
                child.gameObject.SetActive(true);
            }
        }
        // Stored after the switch so that the next frame detects the opposite transition.
        activePreviousFrame = activeThisFrame;
    }

    public bool ParentIsActive()
    {
        // The renderer test uses Unity's object truth check, so a missing or destroyed renderer
        // counts as inactive.
        return localParentGameObject.activeInHierarchy && localParentRenderer && localParentRenderer.enabled;
    }
}
