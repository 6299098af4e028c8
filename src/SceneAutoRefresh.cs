using UnityEngine;

/// <summary>
/// The asset a Scene keeps to remember it for automatic refreshes; Scene.Refresh creates it and
/// Scene.OnDestroy destroys it.
/// </summary>
[System.Serializable]
public class SceneAutoRefresh : ScriptableObject
{
    public Scene scene;
}
