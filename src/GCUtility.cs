/*
 * Unloads unused assets once scene loading settles, rechecking every 0.15 seconds.
 */
using UnityEngine;

public static class GCUtility {
    [System.NonSerialized]
    static int currentIdent = TimeDelayFramework.GetNextUniqueInt();

    public static void LoadingDone() {
        // Cancelling by the old ident and taking a new one drops pending checks from earlier calls
        // before a fresh chain starts.
        TimeDelayFramework.StopAllWithIdent(currentIdent);
        currentIdent = TimeDelayFramework.GetNextUniqueInt();
        UnloadWhenLoadingDone();
    }

    public static void UnloadWhenLoadingDone() {
        TimeDelayFramework.AddWithId(0.15f, currentIdent, delegate() {
            if (SceneLoader.AnyLoading() || Scene.scenesMarkedForDeletion.Count > 0) {
                UnloadWhenLoadingDone();
            } else {
                Resources.UnloadUnusedAssets();
            }
        });
    }
}
