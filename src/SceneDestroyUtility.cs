using UnityEngine;

/// <summary>
/// Destroys the scenes that Scene.RemoveDistantScenes switched off and marked, a while after the
/// last one was marked. A scene area that brings a marked scene back takes it off the list
/// first, so it is spared.
/// </summary>
public static class SceneDestroyUtility
{
    const float delay = 1f;

    [System.NonSerialized]
    static int ident = TimeDelayFramework.GetNextUniqueInt();

    public static void ScheduleDestruction()
    {
        TimeDelayFramework.StopAllWithIdent(ident);
        TimeDelayFramework.AddWithId(delay, ident, DestroyMarkedScenes);
    }

    static void DestroyMarkedScenes()
    {
        foreach (GameObject scene in Scene.scenesMarkedForDeletion)
            if (scene)
                Object.Destroy(scene);
        Scene.scenesMarkedForDeletion.Clear();
        GCUtility.LoadingDone();
    }
}
