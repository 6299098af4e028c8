/*
 * Loads scenes additively through short-lived loader objects. Load creates a GameObject carrying a
 * SceneLoader, whose Start runs the load coroutine; the object then destroys itself. Static
 * counters shared by all loaders track live loader objects, scene names in flight and running
 * loads. Together they make non-batch loads run one at a time. MenuPrefabLoader decides when each
 * loaded scene activates. LoadManually runs the same queued load as a coroutine that the caller
 * drives, without a loader object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SceneLoader : MonoBehaviour
{
    [System.NonSerialized]
    private static int numLoaders;
    [System.NonSerialized]
    private static List<string> loadingScenes = new List<string>();
    [System.NonSerialized]
    private static int numLoadingScenes = 0;
    [System.NonSerialized]
    private static ThreadPriority standardLoadingPriority;
    [System.NonSerialized]
    private static bool standardLoadingPriorityInitialized = false;

    public string scene;
    public bool batchLoading;
    public bool skipGarbageCollect;
    public string comment;

    /// <summary>
    /// Both priority methods save the original background priority the first time either one runs,
    /// so SetStandardPriority restores the value seen before any change.
    /// </summary>
    public static void SetHighPriority()
    {
        if (!standardLoadingPriorityInitialized)
        {
            standardLoadingPriorityInitialized = true;
            standardLoadingPriority = Application.backgroundLoadingPriority;
        }
        Application.backgroundLoadingPriority = ThreadPriority.High;
    }
    
    public static void SetStandardPriority()
    {
        if (!standardLoadingPriorityInitialized)
        {
            standardLoadingPriorityInitialized = true;
            standardLoadingPriority = Application.backgroundLoadingPriority;
        }
        Application.backgroundLoadingPriority = standardLoadingPriority;
    }
    
    /// <summary>
    /// Counts loader objects from Awake to OnDestroy, including ones that are still waiting or
    /// already finished but not yet destroyed.
    /// </summary>
    public static bool AnyLoading() { return numLoaders > 0; }
    
    public static bool CurrentlyLoading(string scene) { return loadingScenes.Contains(scene); }
    
    public static void Load(string scene) { Load(scene, false, false, string.Empty); }
    public static void Load(string scene, bool batchLoading) { Load(scene, batchLoading, false, string.Empty); }
    public static void Load(string scene, bool batchLoading, bool skipGC) { Load(scene, batchLoading, skipGC, string.Empty); }
    
    public static void Load(string scene, bool batchLoading, bool skipGC, string comment)
    {
        GameObject go = new GameObject("[SceneLoader (" + scene + ")]", typeof(SceneLoader));
        SceneLoader comp = go.GetComponent<SceneLoader>();
        comp.scene = scene;
        comp.batchLoading = batchLoading;
        comp.skipGarbageCollect = skipGC;
        comp.comment = comment;
    }
    
    public static IEnumerator LoadManually(string scene)
    {
        // A scene already queued is skipped at once, and the caller does not wait for the earlier
        // load.
        if (!loadingScenes.Contains(scene))
        {
            loadingScenes.Add(scene);
            while (numLoadingScenes > 0)
                yield return null;
            numLoadingScenes++;
            AsyncOperation loadOp = Application.LoadLevelAdditiveAsync(scene);
            // With activation held back, the scene does not go live until MenuPrefabLoader allows
            // it; the yield below resumes when the operation completes.
            loadOp.allowSceneActivation = false;
            MenuPrefabLoader.loader.ActivateSceneWhenReady(loadOp);
            yield return loadOp;
            numLoadingScenes--;
            loadingScenes.Remove(scene);
        }
    }
    
    public void Awake()
    {
        numLoaders++;
    }
    
    public void OnDestroy()
    {
        numLoaders--;
    }
    
    public void Start() { StartCoroutine(load(scene)); }
    
    private IEnumerator load(string scene)
    {
        if (!loadingScenes.Contains(scene))
        {
            loadingScenes.Add(scene);
            // Batch loads skip the wait, but they still raise numLoadingScenes, so non-batch loads
            // queued behind them wait.
            while (numLoadingScenes > 0 && !batchLoading)
                yield return null;
            numLoadingScenes++;
            AsyncOperation loadOp = Application.LoadLevelAdditiveAsync(scene);
            loadOp.allowSceneActivation = false;
            MenuPrefabLoader.loader.ActivateSceneWhenReady(loadOp);
            yield return loadOp;
            numLoadingScenes--;
            loadingScenes.Remove(scene);
        }
        // Destroy takes effect after the current frame step, so the code below still runs before
        // the next yield. A duplicate request reaches this point directly.
        Destroy(gameObject);
        
        // Load renderers before we enter the scene
        if (batchLoading)
        {
            // The loaded scene's root object is found by name at the top of the hierarchy.
            GameObject sceneObj = GameObject.Find("/" + scene);
            if (sceneObj)
            {
                Scene sceneObjComponent = sceneObj.GetComponent<Scene>();
                sceneObjComponent.LoadRenderersIntoMemory(true);
            }
        }
        // Although this object is going to be destroyed next frame, let's be optimistic in
        // not doing the GC.
        else if (!skipGarbageCollect)
            GCUtility.LoadingDone();
        
        yield return null;
    }
}
