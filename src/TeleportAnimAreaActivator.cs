/*
 * Enables targetCollider once a Player enters this trigger; it stays on until OnSceneExit disables
 * it.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleportAnimAreaActivator : SceneBehaviour 
{
    public Collider targetCollider;

    public void OnTriggerEnter(Collider col)
    {
        Player player = col.GetComponent<Player>();
        if (player)
        {
            targetCollider.enabled = true;
        }
    }
    override public void OnSceneExit()
    {
        targetCollider.enabled = false;
    }
}
