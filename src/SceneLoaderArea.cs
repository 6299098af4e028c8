/*
 * On a player's first entry, reactivates the named scene if it is marked for deletion. Otherwise
 * it starts a manual load, unless a root object with that name already exists.
 */
using System;
using UnityEngine;

[Serializable] public class SceneLoaderArea: BasicPlayerArea {
    public string scene;
    
    public SceneLoaderArea() {}

    public override void OnFirstPlayerEnter() {
        GameObject toEnable = null;
        foreach(var markedScene in Scene.scenesMarkedForDeletion) {
            if(markedScene.name == scene) {
                markedScene.SetActive(true);
                toEnable = markedScene;
            }
        }

        // Removal waits until after the loop, so the collection is not changed while it is
        // enumerated.
        if(toEnable)
            Scene.scenesMarkedForDeletion.Remove(toEnable);

        if(!toEnable && GameObject.Find("/"+scene)==null) {
            StartCoroutine(SceneLoader.LoadManually(scene));
        }
    }
}
