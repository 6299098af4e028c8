using System.IO;
using UnityEngine;

/// <summary>
/// Conversions between scene names, their paths in the project ("Assets/Scenes/NAME.unity") and
/// paths outside the Assets folder, i.e. on disk under Application.dataPath.
/// </summary>
public static class SceneUtils
{
    const string assets = "Assets/";
    const string sceneFolder = "Assets/Scenes/";

    public static string toScenePath(string scene)
    {
        if (scene.EndsWith(".unity"))
            return scene.StartsWith(assets) ? scene : sceneFolder + scene;
        return sceneFolder + scene + ".unity";
    }

    public static string toOutsidePath(string scenePath)
    {
        string inAssets = scenePath.StartsWith(assets) ? scenePath.Substring(assets.Length) : scenePath;
        return Path.Combine(Application.dataPath, inAssets).Replace('\\', '/');
    }

    /// <summary>
    /// The scene's name is its file name; an empty path gives an empty name.
    /// </summary>
    public static string FindSceneNameByPath(string path)
    {
        if (string.IsNullOrEmpty(path))
            return string.Empty;
        return Path.GetFileNameWithoutExtension(path);
    }
}
