/*
 * Runs the same scene flow as SceneArea on top of PlayerAreaCompound. Entering turns the owning
 * Scene on, reactivates neighbours marked for deletion and loads missing ones. The last player
 * leaving or dying turns the scene off. Loads here pass no skipUnloadUnusedAssets flag to
 * SceneLoader.Load, and the gizmo is only an icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable] public class SceneAreaCompound: PlayerAreaCompound {
    [Serializable]
    public class SceneLoadItem {
        public string name;
        public bool batchMode;
        public SceneLoadItem(string n, bool bm) {
            name = n;
            batchMode = bm;
        }
    }

    private Scene scene;

    public SceneAreaCompound() {}

    public override void Awake() {
        base.Awake();
        // Every player callback uses scene, so Awake must run first. The Scene is looked up on the
        // parent first, then on the grandparent.
        scene = transform.parent.GetComponent<Scene>();
        if(!scene)
            scene = transform.parent.parent.GetComponent<Scene>();
    }

    public override void OnFirstPlayerEnter() {
        StartCoroutine(OnFirstPlayerEnterRoutine());
    }

    public System.Collections.IEnumerator OnFirstPlayerEnterRoutine() {
        scene.TurnOn();
        var loadList = new List<SceneLoadItem>();

        bool batchMode = false;
        foreach(var sceneName in scene.neighbouringNearbyScenes) {
            var remained = true;
            foreach(var markedScene in Scene.scenesMarkedForDeletion) {
                if(markedScene.name.Equals(sceneName)) {
                    Scene.scenesMarkedForDeletion.Remove(markedScene);
                    remained = false;
                    markedScene.SetActive(true);
                    break;
                }
            }

            if(remained && GameObject.Find("/"+sceneName) == null) {
                // Batching needs explicitLoading and more than one scene in Scene.allScenes, and
                // one batched item is enough to pause the whole load.
                if(scene.explicitLoading && Scene.allScenes.Count > 1) {
                    batchMode = true;
                    loadList.Add(new SceneLoadItem(sceneName, true));
                } else
                    loadList.Add(new SceneLoadItem(sceneName, false));
            }
        }
        if(batchMode)
            yield return StartCoroutine(PauseUntilLoading());

        foreach(var item in loadList)
            SceneLoader.Load(item.name, item.batchMode);

        if(batchMode)
            StartCoroutine(PauseUntilAllLoaded());
    }

    private void CleanGarbage() {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public override void OnLastPlayerEscaped() {
        scene.TurnOff(false);
    }

    public override void OnLastPlayerDead() {
        scene.TurnOff(true);
    }

    public override void OnTravelerEnter(Traveler t) {
        if(!scene.metaScene)
            t.transform.parent = scene.transform;
    }

    public System.Collections.IEnumerator PauseUntilLoading() {
        PauseCenter.Pause(true);
        CameraController.LoadingPause();
        var endTime = Time.realtimeSinceStartup+0.3f;
        while(Time.realtimeSinceStartup < endTime) yield return null;
    }

    public System.Collections.IEnumerator PauseUntilAllLoaded() {
        SceneLoader.SetHighPriority();
        while(SceneLoader.AnyLoading()) yield return null;
        // Unused assets are released and a garbage collection runs only once SceneLoader reports
        // no load in progress. Then priority is reset and the game unpauses.
        CleanGarbage();
        SceneLoader.SetStandardPriority();
        CameraController.LoadingUnpause();
        PauseCenter.Unpause(true);
    }

    public void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "Scene.png");
    }
}
