using UnityEngine;
using System;

/// <summary>
/// Every shader the scenes' materials use, gathered by Scene.ReportShaders on refresh.
/// </summary>
[Serializable]
public class ShaderConfig : ScriptableObject {
    [NonSerialized] private static ShaderConfig sc;
    public Shader[] shaders = new Shader[0];

    public static ShaderConfig config {
        get {
            if (!sc) sc = (ShaderConfig) Resources.Load("Editor/ShaderConfig", typeof(ShaderConfig));
            return sc;
        }
    }
}
