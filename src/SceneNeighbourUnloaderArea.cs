/*
 * On a player's first entry, calls SceneNeighbourController.Load with null.
 */
using System;
using UnityEngine;

[Serializable] public class SceneNeighbourUnloaderArea: BasicPlayerArea {
    public SceneNeighbourUnloaderArea() {}

    public override void OnFirstPlayerEnter() {
        SceneNeighbourController.Load(null);
    }
}
