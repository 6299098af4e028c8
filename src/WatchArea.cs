/*
 * Puts the player into a watch zone aimed at targetPosition when the first player enters, and
 * takes them out when the last one escapes. Both do nothing without a player.
 */
using System;
using UnityEngine;

[Serializable] public class WatchArea: BasicPlayerArea {
    public Vector3 targetPosition;
    public bool useCustomDuration;
    public float customDuration;
    public bool ignorePlayerAnimations;

    public WatchArea() {}

    public override void OnFirstPlayerEnter() {
        var player = Player.player;
        if(player) {
            player.EnterWatchZone(ignorePlayerAnimations);
            player.watchZoneTarget = targetPosition;
            // Without useCustomDuration the duration is a fixed 2, and customDuration is ignored.
            player.watchZoneDuration = useCustomDuration ? customDuration : 2f;
        }
    }

    public override void OnLastPlayerEscaped () {
        var player = Player.player;
        if(player) {
            player.LeaveWatchZone();
        }
    }
}
