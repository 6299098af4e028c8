/*
 * When the first player enters, switches on the owning Scene, revives neighbours waiting for
 * deletion and queues loads for neighbours with no root object. The last player leaving or dying
 * turns the scene off. Awake finds the Scene on the parent or the grandparent, and every callback
 * relies on it. If any load is batched, the game pauses for 0.3 real seconds before the loads
 * start. It unpauses once SceneLoader reports nothing loading and unused assets are released.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable] public class SceneArea: BasicPlayerArea {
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

    public SceneArea() {}

    public override void Awake() {
        base.Awake();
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
            // The loop breaks straight after Remove, so enumeration does not continue over the
            // collection it just changed.
            foreach(var markedScene in Scene.scenesMarkedForDeletion) {
                if(markedScene.name.Equals(sceneName)) {
                    Scene.scenesMarkedForDeletion.Remove(markedScene);
                    remained = false;
                    markedScene.SetActive(true);
                    break;
                }
            }

            // A leading slash makes GameObject.Find match only root objects, so a neighbour counts
            // as present only if its root already exists.
            if(remained && GameObject.Find("/"+sceneName) == null) {
                // Example: with explicitLoading set and three scenes loaded, each missing
                // neighbour is queued in batch mode and the pause runs. With only one scene
                // loaded, loads are queued unbatched and nothing pauses.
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
            SceneLoader.Load(item.name, item.batchMode, scene.skipUnloadUnusedAssets);

        // This is started, not awaited, so the routine ends here while the wait for loading
        // continues and the unpause comes later from that coroutine.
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
        CleanGarbage();
        SceneLoader.SetStandardPriority();
        CameraController.LoadingUnpause();
        PauseCenter.Unpause(true);
    }

    public override void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "Scene.png");

        // Draw area

        var verts = MathOfPlanes.GetVertsFromBox(this);
        // Boo's enumerate yields index and value pairs. Only the index is used, to rewrite each
        // box vertex into world space, with z dropped by the Vector2 cast.
        foreach(object[] item in Boo.Lang.Builtins.enumerate(verts)) {
            var i = (int)item[0];
            verts[i] = (Vector2)transform.TransformPoint(verts[i]);
        }

        Gizmos.color = Color.red;
        Gizmos.DrawLine(verts[0], verts[1]);
        Gizmos.DrawLine(verts[1], verts[2]);
        Gizmos.DrawLine(verts[2], verts[3]);
        Gizmos.DrawLine(verts[3], verts[0]);

        Gizmos.color = new Color(1, 0, 0, 0.1f);
        var box = GetComponent<BoxCollider>();
        // The fill uses the BoxCollider's centre and size scaled by the transform when there is
        // one, otherwise a unit box scaled by lossyScale at the object's position.
        if(box)
            Gizmos.DrawCube(transform.TransformPoint(box.center),
                new Vector3(transform.lossyScale.x*box.size.x, transform.lossyScale.y*box.size.y, 0));
        else
            Gizmos.DrawCube(transform.position, new Vector3(transform.lossyScale.x, transform.lossyScale.y, 0));
    }

}
