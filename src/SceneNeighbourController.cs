/*
 * Keeps loaded only the scenes named by the most recent SceneNeighbourLever. Load runs LoadRoutine
 * on a single controller object, which is created on demand to host coroutines. LoadRoutine first
 * unloads each previous lever that has a scene the new lever lacks. It then records the new lever
 * and loads, one after another, each of its scenes missing from the hierarchy root. Loading and
 * Ready bracket those loads for the lever.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class SceneNeighbourController : MonoBehaviour
{
    [System.NonSerialized]
    private static SceneNeighbourController _controller;
    
    private static SceneNeighbourController controller
    {
        get
        {
            if (!_controller)
            {
                GameObject ctrl_go = new GameObject("[SceneNeighbourController]");
                _controller = ctrl_go.AddComponent<SceneNeighbourController>();
            }
            return _controller;
        }
    }
    
    public static void Unload(SceneNeighbourLever lever)
    {
        // Destroyed scenes are removed from Scene.allScenes only after the loop, so the list is
        // not changed while it is being enumerated.
        List<Scene> removeFromList = new List<Scene>();
        bool removedAScene = false;
        foreach (Scene sc in Scene.allScenes)
        {
            if (lever.scenes.Contains(sc.gameObject.name))
            {
                removedAScene = true;
                removeFromList.Add(sc);
                GameObject.Destroy(sc.gameObject);
            }
        }
        // In a shadercache/writer scene, there will be no Scene scripts.
        if (removedAScene)
            lever.StartCoroutine(lever.Rewind());
        foreach (Scene sc in removeFromList)
            Scene.allScenes.Remove(sc);
    }

    private List<SceneNeighbourLever> loadedScenes = new List<SceneNeighbourLever>();
    
    public static void Load(SceneNeighbourLever lever)
    {
        controller.StartCoroutine(LoadRoutine(lever));
    }
    
    public static IEnumerator LoadRoutine(SceneNeighbourLever lever)
    {
        foreach (SceneNeighbourLever loader in controller.loadedScenes)
        {
            bool shouldUnload = false;
            // One missing scene is enough to unload the whole old lever. Old {A, B} with new {B,
            // C} unloads both A and B, because Unload works on the lever's full list. A null or
            // destroyed new lever unloads every previous lever that still exists.
            for (int i = 0; i < loader.scenes.Length; i++)
            {
                if (loader)
                    if (!lever || !lever.scenes.Contains(loader.scenes[i]))
                        shouldUnload = true;
            }
            if (shouldUnload)
                Unload(loader);
        }
        // After this, only the new lever is tracked, even when old levers were kept.
        controller.loadedScenes.Clear();
        if (lever)
        {
            // lever could have been destroyed during unloading.
            controller.loadedScenes.Add(lever);
            lever.Loading();
            for (int i = 0; i < lever.scenes.Length; i++)
            {
                if (!GameObject.Find("/" + lever.scenes[i]))
                {
                    Scene.preorderedScene = lever.scenes[i];
                    // Yielding on the nested coroutine makes each scene finish loading before the
                    // next one starts.
                    yield return controller.StartCoroutine(SceneLoader.LoadManually(lever.scenes[i]));
                }
            }
            lever.Ready();
            yield return null;
        }
    }
}
