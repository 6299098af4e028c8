/*
 * Deactivates the game object of any FlyingCarpetSurface whose collider enters this box trigger;
 * other colliders are ignored.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[Serializable]
public class FlyingCarpetSurfaceDisableZone : MonoBehaviour
{
    public void OnTriggerEnter(Collider col)
    {
        FlyingCarpetSurface surface = col.GetComponent<FlyingCarpetSurface>();
        if(surface)
        {
            surface.gameObject.SetActive(false);
        }
    }
}
