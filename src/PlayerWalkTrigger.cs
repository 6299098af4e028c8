/*
 * Forces the player to walk left or right, either at Start or when the player enters this trigger
 * collider, and a coroutine releases the walk after secondsToWalk.
 */
using UnityEngine;
using System.Collections;
using System;
[System.Serializable]
public class PlayerWalkTrigger : MonoBehaviour {
    
    public WalkToThe direction;
    
    public float secondsToWalk;
    
    public bool grabPlayerOnAwake;
    
    public bool trigger;
    

    public void Start() {
        Player player = Player.player;
        // Runs at Start only when grabPlayerOnAwake is set.
        if (grabPlayerOnAwake && player) BlockPlayer(player);
    }

    public void OnTriggerEnter(Collider other) {
        if (trigger) {
            Player player = other.GetComponent<Player>();
            if (player) BlockPlayer(player);
        }
    }

    public void BlockPlayer(Player player) {
        switch (direction) {
            case WalkToThe.Right:
                player.WalkBlockedRight();
                break;
            case WalkToThe.Left:
                player.WalkBlockedLeft();
                break;
        }
        // A negative secondsToWalk leaves the forced walk in place with no timed release.
        if (secondsToWalk >= 0) StartCoroutine(UnBlockPlayer(secondsToWalk));
    }

    public IEnumerator UnBlockPlayer(float waitFor) {
        yield return new WaitForSeconds(waitFor);
        // Releases whatever Player.player is at that moment, not necessarily the player passed to
        // BlockPlayer.
        Player player = Player.player;
        if (player) player.StopForcedWalk();
    }
    [System.Serializable]
    public enum WalkToThe {
        Right,
        Left,
    }
}
