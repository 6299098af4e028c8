/*
 * Player area that reports its scene as the active extension. Awake climbs to the root transform
 * and looks up that root's name in SceneIndexRegister. The first player entering publishes the
 * index in the static activeExtension and marks the scene as detected in SavedGame. The last
 * player escaping or dying resets the index to -1.
 */
using UnityEngine;

[System.Serializable]
public class SceneExtension : BasicPlayerArea
{
    [System.NonSerialized]
    public static int activeExtension = -1;
    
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
        // Without a Scene on the root, sceneName stays null and index stays 0.
        if (scene)
        {
            sceneName = scene.gameObject.name;
            index = SceneIndexRegister.GetIndex(sceneName);
        }
    }

    public override void OnFirstPlayerEnter()
    {
        activeExtension = index;
        SavedGame.SetSceneExtensionDetected(sceneName, true);
    }
    
    public override void OnLastPlayerEscaped()
    {
        activeExtension = -1;
    }
    
    public override void OnLastPlayerDead()
    {
        activeExtension = -1;
    }
}
