/*
 * While online, each frame pins the orb's y to distanceOrbPlayer below the player and keeps its x
 * and z; GoOnline and GoOffline switch this on and off.
 */
using System;
using UnityEngine;

[Serializable]
public class OrbFallSpring : MonoBehaviour
{
    public Transform orb;
    public float distanceOrbPlayer;
    public float adjustmentMagnitude;
    private bool online;
    private Transform localTrans;

    public OrbFallSpring()
    {
        this.distanceOrbPlayer = 10f;
        this.adjustmentMagnitude = 100f;
    }

    public void Awake()
    {
        this.localTrans = transform;
    }

    public void Update()
    {
        // Skipped when there is no player, so the orb keeps its last position.
        if (online && Player.player)
        {
            float yPos = Player.player.transform.position.y - distanceOrbPlayer;

            Vector3 orbPos = orb.position;
            orbPos.y = yPos;
            orb.position = orbPos;
        }
    }

    public void GoOnline()
    {
        online = true;
    }

    public void GoOffline()
    {
        online = false;
    }
}
