using System;
using UnityEngine;

[Serializable] public class SceneLoaderArea: BasicPlayerArea {
    public string scene;
    
    public SceneLoaderArea() {}

    public override void OnFirstPlayerEnter() {
        GameObject toEnable = null;
        // Every matching object is reactivated, but only the last match is removed from the
        // deletion list.
        foreach(var obj in Scene.scenesMarkedForDeletion) {
            if(obj.name == scene) {
                obj.SetActive(true);
                toEnable = obj;
            }
        }

        if(toEnable)
            Scene.scenesMarkedForDeletion.Remove(toEnable);

        // Loads only when the scene was neither pending deletion nor already present as a root
        // object.
        if(!toEnable && GameObject.Find("/"+scene)==null) {
            StartCoroutine(SceneLoader.LoadManually(scene));
        }
    }
}
