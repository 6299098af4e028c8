/*
 * Compound player area that drives the same state as SceneExtension. Awake resolves the index of
 * the root object's scene name. The first player entering writes that index into
 * SceneExtension.activeExtension and marks the scene as detected in SavedGame. The last player
 * escaping or dying writes -1.
 */
using UnityEngine;

[System.Serializable]
public class SceneExtensionCompound : PlayerAreaCompound
{
    private int index;
    private string sceneName;
    
    public override void Awake()
    {
        base.Awake();
        Transform scene_root = transform;
        while (scene_root.parent)
        {
            scene_root = scene_root.parent;
        }
        Scene scene = scene_root.GetComponent<Scene>();
        if (scene)
        {
            sceneName = scene.gameObject.name;
            index = SceneIndexRegister.GetIndex(sceneName);
        }
    }

    public override void OnFirstPlayerEnter()
    {
        SceneExtension.activeExtension = index;
        SavedGame.SetSceneExtensionDetected(sceneName, true);
    }
    
    public override void OnLastPlayerEscaped()
    {
        SceneExtension.activeExtension = -1;
    }
    
    public override void OnLastPlayerDead()
    {
        SceneExtension.activeExtension = -1;
    }
}
