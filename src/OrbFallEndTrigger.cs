/*
 * When a collider carrying a Player that is not dying enters, tells the orb boss to end its fall
 * sequence.
 */
using System;
using UnityEngine;

[Serializable]
public class OrbFallEndTrigger : MonoBehaviour
{
    public OrbFallEndTrigger()
    {
    }

    public void OnTriggerEnter(Collider col)
    {
        Player player = col.GetComponent<Player>();
        if ((UnityEngine.Object) player && !player.IsDying())
        {
            OrbBoss.boss.EndFallSequence();
        }
    }
}
