/*
 * Loads and caches a shared colour and shader asset from Resources; config and PreLoadColorConfig
 * use the same lazy load, so preloading only moves the first load earlier.
 */
using UnityEngine;
using System;

[Serializable]
public class ColorConfig : ScriptableObject {
    [NonSerialized] private static ColorConfig cc;
    public Color positiveColor, neutralColor, negativeColor;
    public Shader glowShader;

    public static ColorConfig config {
        get {
            if (!cc) cc = (ColorConfig) Resources.Load("Standard/ColorConfig", typeof(ColorConfig));
            return cc;
        }
    }

    public static void PreLoadColorConfig() {
        if (!cc) cc = (ColorConfig) Resources.Load("Standard/ColorConfig", typeof(ColorConfig));
    }
}
