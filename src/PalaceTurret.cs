/*
 * Turns every frame to face the player, using the player's forward axis as its up vector so its
 * roll follows the player.
 */
using System;
using UnityEngine;

[Serializable]
public class PalaceTurret : MonoBehaviour 
{

    // Update is called once per frame

    public void Update()
    {
        if (Player.player)
        {
            Vector3 up = Player.player.transform.TransformDirection(Vector3.forward);
            Vector3 targetDir = Player.player.transform.position - transform.position;

            transform.rotation = Quaternion.LookRotation(targetDir, up);
        }
    }
}
