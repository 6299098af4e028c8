/*
 * Tracks the contact-aware bodies touching this surface and, when the surface is disabled, tells
 * each one it lost the collision. Bodies are added on collision enter, removed on exit, and the
 * list is cleared on scene enter.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DestroyableWalkableSurface : SceneBehaviour 
{
    protected List<ContactAwareBody> neighbours;

    public DestroyableWalkableSurface()
    {
        neighbours = new List<ContactAwareBody>();
    }

    public void OnCollisionEnter(Collision collision)
    {
        ContactAwareBody c = (ContactAwareBody)collision.gameObject.GetComponent(typeof(ContactAwareBody));
        if (c) neighbours.Add(c);
    }

    public void OnCollisionExit(Collision collision)
    {
        ContactAwareBody c = (ContactAwareBody)collision.gameObject.GetComponent(typeof(ContactAwareBody));
        if (c) neighbours.Remove(c);
    }

    public void OnDisable()
    {
        foreach (ContactAwareBody c in neighbours)
        {
            // Skips bodies destroyed since contact, which Unity's overloaded bool test reports as
            // false.
            if (c) c.OnCollisionDisable(this.gameObject);
        }
    }

    public override void OnSceneEnter()
    {
        base.OnSceneEnter();
        neighbours.Clear();
    }
}
