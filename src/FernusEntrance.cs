/*
 * Calls FernusBegin the first time a Player enters this trigger. Setting the public entered flag
 * back to false re-arms it.
 */
using System;
using UnityEngine;

[Serializable]
public class FernusEntrance : MonoBehaviour
{
    public bool entered;

    public Fernus fernus;

    public void OnTriggerEnter(Collider other)
    {
        if (!entered && other.GetComponent<Player>())
        {
            entered = true;
            fernus.FernusBegin();
        }
    }
}
