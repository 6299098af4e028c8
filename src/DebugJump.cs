/*
 * Records the last Player to enter its box trigger and, from then on, logs a fixed debug message
 * every frame.
 */
using System;
using UnityEngine;
[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class DebugJump : MonoBehaviour
{
    public Light thisLight;
    private Player currentPlayer;
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        if (currentPlayer)
        {
            Debug.Log("holdingJumpButtonAfterJump is private");
        }
    }
    public virtual void OnTriggerEnter(Collider collider)
    {
        Player player = collider.GetComponent<Player>();
        // Non-player colliders leave the stored player as it was; a later player replaces it.
        if (player) currentPlayer = player;
    }
}
